/*
 * Restriction that lets a tracker follow only members whose first pivot lies within a fixed radius
 * of the tracker's view pivot. It compares squared distances, so no square root is needed.
 */
using System.Collections.Generic;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility
{
    public class VisibilityTrackerRestrictionByRadius : IVisibilityTrackerRestriction
    {
        private readonly float _radius;
        private readonly float _sqrRadius;

        public VisibilityTrackerRestrictionByRadius(float radius)
        {
            _radius = radius;
            _sqrRadius = radius * radius;
        }

        public bool TrackVisibilityOf(
            Contexts contexts,
            ClientEntity visibilityTracker,
            List<VisibilityPivot> pivots)
        {
            // The bound is inclusive. For example, radius 10 gives _sqrRadius 100, and a pivot
            // offset by (6, 8, 0) has squared distance 100, so it is tracked.
            return (visibilityTracker.visibilityTracker.view.Pivot.transform.position - pivots[0].pivot.position).sqrMagnitude <= _sqrRadius;
        }
    }
}
