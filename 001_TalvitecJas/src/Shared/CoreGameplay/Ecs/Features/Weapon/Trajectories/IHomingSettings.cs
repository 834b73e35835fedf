namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Trajectories
{
    /// <summary>
    /// Tuning of a homing projectile, read by HomingTrajectory.
    /// </summary>
    public interface IHomingSettings
    {
        float OriginalTrajectoryTime { get; }
        float MinRotateSpeed { get; }
        float MaxRotateSpeed { get; }
        float MaxDistancePredict { get; }
        float MinDistancePredict { get; }
        float MaxTimePrediction { get; }
        float AimPointRadiusDispersion { get; }
    }
}
