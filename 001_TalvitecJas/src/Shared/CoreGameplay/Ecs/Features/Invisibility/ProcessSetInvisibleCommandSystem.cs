/*
 * Applies a player's SetInvisibleCommand on the server by finding the entity from the message's id
 * and setting its invisible flag to the requested value. The command is ignored unless that
 * player's actor controls the entity.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Entities;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Systems.Server;
using Talvitec.Jas.Shared.Model;
using Talvitec.Jas.Shared.Network;
using Talvitec.Jas.Shared.Network.Messages;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Invisibility
{
    public class ProcessSetInvisibleCommandSystem : ServerNetworkMessageHandlerBase<ServerContext, ServerEntity, SetInvisibleCommand>
    {
        private readonly Contexts _contexts;
        public ProcessSetInvisibleCommandSystem(Contexts contexts) : base(contexts)
        {
            _contexts = contexts;
        }
        
        protected override void Handle(PlayerId playerId, INetworkPeer peer, SetInvisibleCommand message)
        {
            var entity = _contexts.server.GetEntityWithEntityIdentity(CcgEntityId.ValueOf(message.EntityId));
            // Commands for entities the sender's actor does not control are dropped without any
            // reply.
            if (!entity.ControlledBy(_contexts.GetPlayerActor(playerId).GetActorId()))
            {
                return;
            }

            // Copies the flag as sent, so one command type both hides and reveals.
            entity.isInvisible = message.IsInvisible;
        }
    }
}
