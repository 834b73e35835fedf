/*
 * For each invisibility ability activated this frame, starts its automatic deactivation timer and
 * marks the parent character invisible.
 */
using JetBrains.Annotations;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Invisibility
{
    [UsedImplicitly]
    public class ServerInvisibilityAbilityOnActivateSystem : Entitas.IExecuteSystem
    {
        private readonly Contexts _contexts;
        private readonly Entitas.IGroup<ServerEntity> _activatedAbilities;

        public ServerInvisibilityAbilityOnActivateSystem(Contexts contexts)
        {
            _contexts = contexts;
            _activatedAbilities = contexts.server.GetGroup(ServerMatcher.AllOf(
                ServerMatcher.InvisibilityAbility, 
                ServerMatcher.ActivatedInThisFrame));
        }

        public void Execute()
        {
            if (_activatedAbilities.count == 0)
            {
                return;
            }

            foreach (var ability in _activatedAbilities)
            {
                // With durations 0.5, 2 and 3, both AutoDeactivate values start at 5.5; Entitas
                // throws if the ability already has AutoDeactivate.
                var activationDuration = ability.invisibilityAbility.TimeTillAutoDeactivation();
                ability.AddAutoDeactivate(activationDuration, activationDuration);
                // The parent must exist in the server context; this Invisible flag is what the hit
                // interrupt system checks.
                _contexts.server.GetEntityWithEntityIdentity(ability.parent.Value).isInvisible = true;
            }
        }
    }
}
