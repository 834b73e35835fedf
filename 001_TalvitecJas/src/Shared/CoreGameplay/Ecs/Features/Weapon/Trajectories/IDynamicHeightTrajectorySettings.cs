using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Trajectories
{
    /// <summary>
    /// Climb, fly and descent phases of a dynamic height trajectory.
    /// </summary>
    public interface IDynamicHeightTrajectorySettings
    {
        float DistanceDeviation { get; }
        float ClimbTime { get; }
        float ClimbHeight { get; }
        AnimationCurve ClimbHeightScale { get; }
        float FlyMinimalTime { get; }
        float FlyMaximumDistance { get; }
        float DescentDistanceTrigger { get; }
        AnimationCurve DescentHeightScale { get; }
    }
}
