/*
 * Shared lead-aiming step for straight-flying projectiles, used by the direct and gravity
 * trajectory factories.
 */
using Talvitec.Jas.Shared.Utils;
using UnityEngine;
using Talvitec.Jas.Shared.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using MathUtils = Talvitec.Jas.Shared.Utils.MathUtils;
using AimUtils = Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming.AimUtils;

namespace Talvitec.Jas.Client.CoreGameplay.Features.Weapons
{
  public static class ProjectileTrajectoryUtils
  {
    /// <summary>
    /// Points the projectile's velocity at where the target's aim point will be. Velocity is left
    /// unchanged when the entity is gone or no intercept is found. A target without a velocity
    /// component counts as still. With dynamic speed, the average speed to the target's position
    /// sets both the lead and the new velocity magnitude, so the speed changes too.
    /// </summary>
    public static void ApplyPrediction(Contexts contexts,
      ProjectileModel projectile, AimTargetComponent targetCmp)
    {
      var target = contexts.client.GetEntityWithEntityIdentity(targetCmp.id);
      if (target == null) return;

      var targetVelocity =
        target.hasVelocity ? target.velocity.value : Vector3.zero;
      var sourcePos = projectile.Position;
      var interceptSpeed = projectile.Speed;

      if (projectile.Entity.hasProjectileDynamicSpeed)
      {
        var projectileDynamicSpeed =
          projectile.Entity.projectileDynamicSpeed;
        interceptSpeed = MathUtils.CalcAverageSpeed(
          sourcePos, target.position.value,
          projectileDynamicSpeed);
      }

      if (MathUtils.InterceptDirection(AimUtils.GetTargetAimPoint(contexts.client, target, targetCmp) , sourcePos, targetVelocity,
        interceptSpeed, projectile.MaxPredictionTime, out var interceptPos))
      {
        projectile.Velocity =
          (interceptPos - sourcePos).normalized * interceptSpeed;
      }
    }
  }
}
