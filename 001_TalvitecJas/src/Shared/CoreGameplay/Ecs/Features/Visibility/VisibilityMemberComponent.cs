/*
 * Marks an entity as a visibility target; its view supplies the pivots that trackers cast rays
 * toward.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility
{
    [Client]
    public class VisibilityMemberComponent : IComponent
    {
        public IVisibilityMemberView view;
    }
}
