/*
 * Seconds a tracker has accumulated since its last scheduled visibility check; reset to zero after
 * scheduling.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility
{
    [Client]
    public class VisibilityCheckTimeComponent : IComponent
    {
        public float timeSinceLastCheck;
    }
}
