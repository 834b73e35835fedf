namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Trajectories
{
    /// <summary>
    /// Angle limits, deviations and gravitation of a ballistic trajectory.
    /// </summary>
    public interface IBallisticTrajectorySettings
    {
        float UpAngle { get; }
        float DownAngle { get; }
        float VerticalAngleDeviation { get; }
        float HorizontalAngleDeviation { get; }
        float Gravitation { get; }
    }
}
