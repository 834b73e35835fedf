/*
 * For each living server entity that can track visibility, looks up the client entity with the
 * same identity and gives it a visibility tracker, built from its tracker view with an empty pivot
 * map. The check runs on every Execute, so a client entity whose counterpart or view shows up
 * later is handled on a later frame.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility
{
    public class AssignVisibilityTrackerDecisionSystem : IExecuteSystem
    {
        private readonly Contexts _contexts;
        private readonly IGroup<ServerEntity> _visibilityTrackers;

        public AssignVisibilityTrackerDecisionSystem(Contexts contexts)
        {
            _contexts = contexts;
            _visibilityTrackers = _contexts.server.GetGroup(ServerMatcher
                .AllOf(ServerMatcher.VisibilityTrackAbility)
                .NoneOf(ServerMatcher.Dead));
        }

        public void Execute()
        {
            foreach (var visibilityTrackerEnt in _visibilityTrackers)
            {
                var ccgEntityId = visibilityTrackerEnt.entityIdentity.value;
                var clientEntity = _contexts.client.GetEntityWithEntityIdentity(ccgEntityId);
                // The entity is skipped if there is no client twin or no tracker view yet, and
                // also if it already has a tracker, so an existing tracker and its pivots are
                // never replaced.
                if (clientEntity == null
                    || clientEntity.hasVisibilityTracker
                    || !clientEntity.hasVisibilityTrackerView)
                {
                    continue;
                }

                var viewController = clientEntity.visibilityTrackerView.view;
                clientEntity.AddVisibilityTracker(
                    viewController,
                    new Dictionary<CcgEntityId, Dictionary<int, VisibilityPivot>>());
            }
        }
    }
}
