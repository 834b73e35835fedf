/*
 * Lowers the health of the entity named in a CheatReduceHealth message by the message's amount. An
 * unknown entity or one without health is ignored.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Systems.Server;
using Talvitec.Jas.Shared.Model;
using Talvitec.Jas.Shared.Network;
using Talvitec.Jas.Shared.Network.Messages;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cheats
{
    public class CheatReduceHealthSystem : ServerNetworkMessageHandlerBase<ServerContext, ServerEntity, CheatReduceHealth>
    {
        public CheatReduceHealthSystem(Contexts contexts) : base(contexts)
        {
        }

        protected override void Handle(PlayerId playerId, INetworkPeer peer, CheatReduceHealth message)
        {
            var entityId = CcgEntityId.ValueOf(message.EntityId);
            var entity = Context.GetEntityWithEntityIdentity(entityId);
            if (entity == null)
            {
                return;
            }

            if (!entity.hasHealth)
            {
                return;
            }

            // The result is floored at 0 before it is stored as a uint, so the stored health never
            // goes below zero.
            var newHealth = entity.health.value - message.Amount;
            if (newHealth < 0)
            {
                newHealth = 0;
            }

            entity.health.value = (uint) newHealth;
        }
    }
}
