/*
 * Returns the visibility systems in a fixed order: tracker assignment, tracker removal, raycast
 * scheduling, result processing, then team visibility. In this order, result processing comes
 * after scheduling, and team tracking comes after both. The given player actor id is used only by
 * the team tracking system.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility
{
    public static class VisibilitySystems
    {
        public static IEnumerable<ISystem> Create(Contexts contexts, CcgActorId playerActorId, HitScansService hitScansService, ITimeService timeService)
        {
            return new ISystem[]
            {
                new AssignVisibilityTrackerDecisionSystem(contexts),
                new RemoveVisibilityTrackerDecisionSystem(contexts),
                new ScheduleVisibilityCheckSystem(contexts, hitScansService, timeService),
                new ProcessVisibilityCheckSystem(contexts),
                new VisibilityTeamTrackingSystem(contexts, playerActorId)
            };
        }
    }
}
