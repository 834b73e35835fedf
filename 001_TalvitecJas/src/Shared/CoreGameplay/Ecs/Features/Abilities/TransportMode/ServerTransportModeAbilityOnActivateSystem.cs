/*
 * On the frame a transport mode ability is activated, it arms an automatic deactivation after the
 * configured duration. It also applies the configured damage reduction as a damage factor aimed at
 * the ability's parent character.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.TransportMode
{
    public class ServerTransportModeAbilityOnActivateSystem : IExecuteSystem
    {
        private readonly IGroup<ServerEntity> _activatedAbilities;
    
        public ServerTransportModeAbilityOnActivateSystem(Contexts contexts)
        {
            _activatedAbilities = contexts.server.GetGroup(
                ServerMatcher.AllOf(
                    ServerMatcher.TransportModeAbility,
                    ServerMatcher.ActivatedInThisFrame
                    )
            );
        }

        public void Execute()
        {
            foreach (var ability in _activatedAbilities)
            {
                var abilityComponent = ability.transportModeAbility;
                var duration = abilityComponent.duration.value;
                var damageReduction = abilityComponent.damageReduction.value;
                // The duration is passed as both arguments, so the auto-deactivation timer starts
                // at the full duration.
                ability.ReplaceAutoDeactivate(duration, duration);
                // The damage factor targets the parent entity, which is the character that owns
                // the ability; ServerTransportModeAbilityOnDeactivateSystem removes it again.
                ability.ReplaceDamageFactorOf(ability.parent.Value, damageReduction);
            }
        }
    }
}
