/*
 * Holds two flags telling whether vertical and horizontal deviation were applied to a trajectory;
 * as a readonly struct, both are fixed at construction.
 */
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Trajectories
{
    public readonly struct TrajectoryResult
    {
        public readonly bool VerticalDeviationApplied;
        public readonly bool HorizontalDeviationApplied;

        public TrajectoryResult(bool verticalDeviationApplied, bool horizontalDeviationApplied)
        {
            VerticalDeviationApplied = verticalDeviationApplied;
            HorizontalDeviationApplied = horizontalDeviationApplied;
        }
    }
}
