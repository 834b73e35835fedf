/*
 * Client-only component that attaches an ability description object to an entity.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities
{
    [Client]
    public class AbilityDescriptionComponent : IComponent
    {
        public IAbilityDescription Value;
    }
}
