/*
 * Server activation restriction for transport mode: a shared singleton that blocks activation
 * while the ability is already active.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.TransportMode
{
    public class TransportModeServerActivationRestriction : IActivationRestriction
    {
        public static readonly TransportModeServerActivationRestriction Instance = new TransportModeServerActivationRestriction();

        private TransportModeServerActivationRestriction()
        {
        }

        /// <summary>
        /// Returns true, meaning activation is refused, whenever the ability entity is currently
        /// active.
        /// </summary>
        public bool IsRestricted(Contexts contexts, ServerEntity entity)
        {
            return entity.isActive;
        }
    }
}
