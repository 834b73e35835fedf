/*
 * Handles the DestroyAllBots message on the server by killing the spawned character of every
 * entity that is both an actor and a bot. Bots without a spawned character are skipped, and a
 * character id that finds no entity is ignored.
 */
using System.Linq;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Systems.Server;
using Talvitec.Jas.Shared.Model;
using Talvitec.Jas.Shared.Network;
using Talvitec.Jas.Shared.Network.Messages;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cheats
{
    public class CheatDestroyAllBotsSystem : ServerNetworkMessageHandlerBase<ServerContext, ServerEntity, DestroyAllBots>
    {
        public CheatDestroyAllBotsSystem(Contexts contexts) : base(contexts)
        {
        }

        protected override void Handle(PlayerId playerId, INetworkPeer peer, DestroyAllBots message)
        {
            // ToArray takes a snapshot of the matching entities before any character is killed, so
            // changes made by the kills do not disturb the loop.
            foreach (var botEntity in Contexts.server
                .GetEntities()
                .Where(x => x.hasActor && x.hasBot)
                .ToArray())
            {
                if (!botEntity.hasSpawnedCharacter)
                {
                    continue;
                }

                var character = Context.GetEntityWithEntityIdentity(botEntity.spawnedCharacter.CharacterId);
                character?.KillViaSystem();
            }
        }
    }
}
