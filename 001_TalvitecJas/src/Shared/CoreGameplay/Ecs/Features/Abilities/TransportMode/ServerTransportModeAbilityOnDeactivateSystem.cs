/*
 * On the frame a transport mode ability is deactivated, removes the damage factor that
 * ServerTransportModeAbilityOnActivateSystem applied when it was activated.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.TransportMode
{
    public class ServerTransportModeAbilityOnDeactivateSystem : IExecuteSystem
    {
        /// <summary>
        /// Holds transport mode abilities marked DeactivatedInThisFrame, whatever the field's name
        /// says.
        /// </summary>
        private readonly IGroup<ServerEntity> _activatedAbilities;

        public ServerTransportModeAbilityOnDeactivateSystem(Contexts contexts)
        {
            _activatedAbilities = contexts.server.GetGroup(
                ServerMatcher.AllOf(
                    ServerMatcher.TransportModeAbility,
                    ServerMatcher.DeactivatedInThisFrame
                    )
            );
        }

        public void Execute()
        {
            foreach (var ability in _activatedAbilities)
            {
                ability.RemoveDamageFactorOf();
            }
        }
    }
}
