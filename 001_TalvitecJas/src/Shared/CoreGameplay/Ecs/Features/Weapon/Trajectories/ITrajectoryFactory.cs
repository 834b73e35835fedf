using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Trajectories
{
    /// <summary>
    /// Gives a launched projectile its trajectory toward the aim point, leading the target when
    /// there is one.
    /// </summary>
    public interface ITrajectoryFactory
    {
        TrajectoryResult ApplyProjectileTrajectory(Contexts contexts, ProjectileModel projectile, Vector3 aimPoint,
            Maybe<AimTargetComponent> targetOpt);
    }
}
