/*
 * Stores the ITrajectory object that moves a client projectile entity.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Trajectories
{
    [Client]
    public class ProjectileTrajectoryComponent : Entitas.IComponent
    {
        public ITrajectory Trajectory;
    }
}
