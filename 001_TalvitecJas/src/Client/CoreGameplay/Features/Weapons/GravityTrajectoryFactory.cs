/*
 * Keeps a straight trajectory but gives the projectile gravity from settings. Before that, its
 * velocity may be redirected toward a led intercept point when the target is predictive and
 * prediction is allowed.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Trajectories;
using Talvitec.Jas.Shared.Utils;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;
using static UnityEngine.Mathf;

namespace Talvitec.Jas.Client.CoreGameplay.Features.Weapons
{
  public class GravityTrajectoryFactory : ITrajectoryFactory
  {
    private readonly IGravityTrajectorySettings _settings;

    public GravityTrajectoryFactory(IGravityTrajectorySettings settings)
    {
      _settings = settings;
    }
    public TrajectoryResult ApplyProjectileTrajectory(Contexts contexts, ProjectileModel projectile,
      Vector3 aimPoint, Maybe<AimTargetComponent> targetOpt)
    {
      if (targetOpt.TryGet(out var target)
          && target.aimZone == AimZoneKind.Predictive
          && projectile.IsHitPredictionAllowed)
      {
        ProjectileTrajectoryUtils.ApplyPrediction(contexts, projectile, target);
      }
      // Gravity is set after prediction, and the lead computed there is given no gravity value.
      projectile.Gravity = _settings.Gravity;
      projectile.SetTrajectory(DirectTrajectory.Instance);

      // No random deviation is applied on this path.
      return new TrajectoryResult(verticalDeviationApplied: false, horizontalDeviationApplied: false);
    }
  }
}
