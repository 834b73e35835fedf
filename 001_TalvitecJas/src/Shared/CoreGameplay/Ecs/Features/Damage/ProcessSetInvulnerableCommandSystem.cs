/*
 * Applies a player's network command that sets or clears invulnerability on a server entity, found
 * by the entity id carried in the message.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Entities;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Systems.Server;
using Talvitec.Jas.Shared.Model;
using Talvitec.Jas.Shared.Network;
using Talvitec.Jas.Shared.Network.Messages;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage
{
    public class ProcessSetInvulnerableCommandSystem : ServerNetworkMessageHandlerBase<ServerContext, ServerEntity, SetInvulnerableCommand>
    {
        private readonly Contexts _contexts;

        public ProcessSetInvulnerableCommandSystem(Contexts contexts) : base(contexts) =>
            _contexts = contexts;

        protected override void Handle(PlayerId playerId, INetworkPeer peer, SetInvulnerableCommand message)
        {
            var serverEntity = _contexts.server.GetEntityWithEntityIdentity(CcgEntityId.ValueOf(message.EntityId));
            // Commands for entities not controlled by the sending player's actor are ignored, with
            // no reply.
            if (!serverEntity.ControlledBy(_contexts.GetPlayerActor(playerId).GetActorId()))
            {
                return;
            }

            // The message value is assigned as is, so one command type both sets and clears the
            // flag.
            serverEntity.isInvulnerable = message.IsInvulnerable;
        }
    }
}
