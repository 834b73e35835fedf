/*
 * Optional per-tracker filter that the scheduler consults before casting rays to a visibility
 * member.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility
{
    [Client]
    public class VisibilityTrackerRestrictionComponent : IComponent
    {
        public IVisibilityTrackerRestriction restriction;
    }
}
