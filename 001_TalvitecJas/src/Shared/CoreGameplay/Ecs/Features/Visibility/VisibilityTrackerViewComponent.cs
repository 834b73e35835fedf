/*
 * Client-side component that stores a tracker view on its own, separate from
 * VisibilityTrackerComponent.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility
{
    [Client]
    public class VisibilityTrackerViewComponent : IComponent
    {
        public IVisibilityTrackerView view;
    }
}
