/*
 * Kills the character of the player who sent a CheatKillSelf message. It finds the player's actor,
 * then the actor's spawned character, and kills that through KillViaSystem; a player with no
 * spawned character is left alone.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Entities;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Systems.Server;
using Talvitec.Jas.Shared.Model;
using Talvitec.Jas.Shared.Network;
using Talvitec.Jas.Shared.Network.Messages;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cheats
{
    public class CheatKillSelfSystem : ServerNetworkMessageHandlerBase<ServerContext, ServerEntity, CheatKillSelf>
    {
        public CheatKillSelfSystem(Contexts contexts) : base(contexts)
        {
        }

        protected override void Handle(PlayerId playerId, INetworkPeer peer, CheatKillSelf message)
        {
            var playerActor = SrvActorCompanion.GetPlayerActor(Contexts, playerId);
            var playerEntity = playerActor.Entity;

            if (!playerEntity.hasSpawnedCharacter)
            {
                return;
            }

            var character = Context.GetEntityWithEntityIdentity(playerEntity.spawnedCharacter.CharacterId);
            // The looked-up character is not null-checked here, so the character id must resolve
            // to an existing entity.
            character.KillViaSystem();
        }
    }
}
