/*
 * Each frame, copies the server-side active flag of every ability entity onto the view controller
 * of the client entity with the same identity.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities
{
    public class ActiveAbilityViewSystem : IExecuteSystem
    {
        private readonly Contexts                  _contexts;
        private readonly IGroup<ServerEntity>      _abilities;

        public ActiveAbilityViewSystem(Contexts contexts)
        {
            _contexts = contexts;
            _abilities = _contexts.server.GetGroup(ServerMatcher.Ability);
        }

        public void Execute()
        {
            foreach (var ability in _abilities)
            {
                ClientEntity parent = _contexts.client.GetEntityWithEntityIdentity(ability.entityIdentity.value);
                // The ability is skipped when there is no matching client entity, the entity has
                // no view, or the view has no controller.
                if (parent is not { hasView: true, view: { Controller: not null } })
                {
                    continue;
                }
                if (ability.isActive)
                {
                    // SetActive is called only when the state really differs, so a steady state
                    // costs no calls.
                    if (!parent.view.Controller.IsActive)
                    {
                        parent.view.Controller.SetActive(true);
                    }
                }
                else
                {
                    if (parent.view.Controller.IsActive)
                    {
                        parent.view.Controller.SetActive(false);
                    }
                }
            }
        }
    }
}
