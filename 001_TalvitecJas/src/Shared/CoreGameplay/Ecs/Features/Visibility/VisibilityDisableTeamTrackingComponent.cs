/*
 * Flag that excludes a tracker from VisibilityTeamTrackingSystem, so its sightings do not set team
 * visibility.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility
{
    [Client]
    public class VisibilityDisableTeamTrackingComponent : IComponent
    {
    }
}
