/*
 * Fires a projectile on a parabola whose peak height shrinks as distance grows. It aims at the
 * target entity's position or, for a predictive target, at a led intercept point. GetTarget
 * resolves the entity, and the peak height comes from a clamped, randomly offset distance.
 * ParabolicTrajectoryUtils.CalcVelocityAndGravity derives the launch velocity and gravity. Only
 * the peak height is randomized, not the destination.
 */
using System;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Trajectories;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Trajectories;
using Talvitec.Jas.Shared.Utils;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;
using static UnityEngine.Mathf;
using static UnityEngine.Random;

namespace Talvitec.Jas.Client.CoreGameplay.Features.Weapons
{
  public class ParabolicTrajectoryFactory : ITrajectoryFactory
  {
    private readonly IParabolicTrajectorySettings _settings;

    public ParabolicTrajectoryFactory(IParabolicTrajectorySettings settings)
    {
      _settings = settings;
    }

    public TrajectoryResult ApplyProjectileTrajectory(Contexts contexts,
      ProjectileModel projectile, Vector3 aimPoint,
      Maybe<AimTargetComponent> targetOpt)
    {
      var speed = projectile.Velocity.magnitude;
      var sourcePos = projectile.Position;

      // Set before the dynamic-speed check, so a projectile that triggers the exception already
      // carries this trajectory.
      projectile.SetTrajectory(ParabolicTrajectory.Instance);

      var targetVelocity = Vector3.zero;
      var destinationPos = aimPoint;
      var hitPredicted = false;

      if (GetTarget(contexts, targetOpt).TryGet(out var found))
      {
        var (targetEntity, cmp) = found;
        targetVelocity = targetEntity.hasVelocity
          ? targetEntity.velocity.value
          : Vector3.zero;
        // A found target replaces the aim point with the entity's position, not an aim point on
        // the entity.
        destinationPos = targetEntity.position.value;
        hitPredicted = cmp.aimZone == AimZoneKind.Predictive;
      }

      // Projectiles with dynamic speed are rejected with an exception and need another factory.
      if (projectile.Entity.hasProjectileDynamicSpeed)
      {
        throw new Exception(
          "Parabolic trajectory doesn't work with dynamic speed");
      }

      // The lead uses the projectile's current speed. If no intercept is found, the target's
      // current position stays the destination.
      if (projectile.IsHitPredictionAllowed & hitPredicted &&
          MathUtils.InterceptDirection(destinationPos, sourcePos,
            targetVelocity,
            speed, projectile.MaxPredictionTime, out var interceptPos))
      {
        destinationPos = interceptPos;
      }

      var toDestination = destinationPos - sourcePos;
      // The distance is clamped before the random offset, so the offset can push it outside the
      // range; the Clamp on normDistance keeps the result in [0, 1].
      var distance = Clamp(toDestination.magnitude, _settings.MinDistance,
        _settings.MaxDistance);

      distance = ApplyDistanceDeviation(distance);

      // Closer shots arc higher: normDistance is 1 at MinDistance and 0 at MaxDistance. Example:
      // Min 10, Max 30, heights 2 and 8, distance 15 give 0.75, so the peak is 6.5 above the
      // higher end point.
      var normDistance = Clamp((_settings.MaxDistance - distance) /
                               (_settings.MaxDistance -
                                _settings.MinDistance), 0, 1f);
      var movingHeight = Lerp(_settings.MinHeight, _settings.MaxHeight, normDistance) +
                         Max(sourcePos.y, destinationPos.y);

      ApplyVelocityAndGravity(projectile, projectile.Position,
        destinationPos, speed, movingHeight);

      return new TrajectoryResult(true, false);
    }

    /// <summary>
    /// Returns the entity and its component only when both exist; a missing entity counts as no
    /// target.
    /// </summary>
    private static Maybe<(ClientEntity entity, AimTargetComponent cmp)>
      GetTarget(Contexts contexts,
        Maybe<AimTargetComponent> targetOpt)
    {
      if (!targetOpt.TryGet(out var targetCmp)) return Maybe<(ClientEntity entity, AimTargetComponent cmp)>.None;

      var target = contexts.client.GetEntityWithEntityIdentity(targetCmp.id);
      return target != null
        ? Maybe.Some((target, targetCmp))
        : Maybe<(ClientEntity entity, AimTargetComponent cmp)>.None;
    }
    
    private float ApplyDistanceDeviation(float distance)
    {
      return distance + Range(-_settings.DistanceDeviation,
               _settings.DistanceDeviation);
    }

    /// <summary>
    /// maxHeight is an absolute height, not a height above the source.
    /// </summary>
    private static void ApplyVelocityAndGravity(ProjectileModel projectile,
      Vector3 source,
      Vector3 destination, float velocity, float maxHeight)
    {
      ParabolicTrajectoryUtils.CalcVelocityAndGravity(source, destination, velocity,
        maxHeight, out var v, out var g);

      projectile.Velocity = v;
      projectile.Gravity = g;
    }
  }
}
