using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Trajectories
{
    /// <summary>
    /// A projectile's flight path: each step gives the projectile's next position.
    /// </summary>
    public interface ITrajectory
    {
        Vector3 Next(Contexts contexts, ClientEntity entity, float dt, out bool orientationChanged);
    }
}
