namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Trajectories
{
    /// <summary>
    /// Distance range and peak height range of a parabolic trajectory.
    /// </summary>
    public interface IParabolicTrajectorySettings
    {
        float MinDistance { get; }
        float MaxDistance { get; }
        float DistanceDeviation { get; }
        float MinHeight { get; }
        float MaxHeight { get; }
    }
}
