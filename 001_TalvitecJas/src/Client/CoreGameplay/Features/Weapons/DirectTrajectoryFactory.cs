/*
 * Keeps the projectile flying straight. When the target is predictive and the projectile allows
 * prediction, ProjectileTrajectoryUtils.ApplyPrediction may first redirect its velocity toward a
 * led intercept point.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Trajectories;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Features.Weapons
{
  public sealed class DirectTrajectoryFactory : ITrajectoryFactory
  {
    /// <summary>
    /// Holds no state, so one shared instance serves every caller; the private constructor prevents
    /// others.
    /// </summary>
    public static readonly DirectTrajectoryFactory Instance = new DirectTrajectoryFactory();
      
    private DirectTrajectoryFactory()
    {
    }

    public TrajectoryResult ApplyProjectileTrajectory(
      Contexts contexts,
      ProjectileModel projectile,
      Vector3 aimPoint,
      Maybe<AimTargetComponent> targetOpt)
    {
      if (targetOpt.TryGet(out var target)
          && target.aimZone == AimZoneKind.Predictive
          && projectile.IsHitPredictionAllowed)
      {
        ProjectileTrajectoryUtils.ApplyPrediction(contexts, projectile, target);
      }

      projectile.SetTrajectory(DirectTrajectory.Instance);

      // Both flags are false because this path adds no random deviation.
      return new TrajectoryResult(false, false);
    }
  }
}
