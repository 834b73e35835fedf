/*
 * For each invisibility ability deactivated this frame, clears the Invisible flag on its parent
 * character.
 */
using JetBrains.Annotations;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Invisibility
{
    [UsedImplicitly]
    public class ServerInvisibilityAbilityOnDeactivateSystem : Entitas.IExecuteSystem
    {
        private readonly Contexts _contexts;
        private readonly Entitas.IGroup<ServerEntity> _activatedAbilities;

        public ServerInvisibilityAbilityOnDeactivateSystem(Contexts contexts)
        {
            _contexts = contexts;
            _activatedAbilities = contexts.server.GetGroup(ServerMatcher.AllOf(
                ServerMatcher.InvisibilityAbility, 
                ServerMatcher.DeactivatedInThisFrame));
        }

        public void Execute()
        {
            if (_activatedAbilities.count == 0)
            {
                return;
            }

            foreach (var ability in _activatedAbilities)
            {
                // The flag is cleared whatever the deactivation reason and without checking other
                // invisibility abilities on the same parent; the parent must exist in the server
                // context.
                _contexts.server.GetEntityWithEntityIdentity(ability.parent.Value).isInvisible = false;
            }
        }
    }
}
