namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Trajectories
{
    /// <summary>
    /// Gravity of a trajectory that falls freely.
    /// </summary>
    public interface IGravityTrajectorySettings
    {
        float Gravity { get; }
    }
}
