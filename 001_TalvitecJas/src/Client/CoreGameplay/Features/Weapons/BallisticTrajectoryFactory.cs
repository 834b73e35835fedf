/*
 * Aims a projectile on a gravity arc by solving its launch angle from the projectile's current
 * speed. The target is the aim point or, for a predictive target, a led intercept point.
 * ApplyProjectileTrajectory picks the destination, GetInitialAngle solves the elevation and
 * ApplyAngleDeviation adds random vertical spread. The speed is then split into upward and lateral
 * parts. Only the predicted path also gets random horizontal spread.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Trajectories;
using Talvitec.Jas.Shared.Utils;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;
using static UnityEngine.Mathf;
using static UnityEngine.Random;

namespace Talvitec.Jas.Client.CoreGameplay.Features.Weapons
{
  public class BallisticTrajectoryFactory : ITrajectoryFactory
  {
    /// <summary>
    /// Gives gravity, the allowed elevation range and the spread limits; the angles are in degrees.
    /// </summary>
    private readonly IBallisticTrajectorySettings _settings;

    public BallisticTrajectoryFactory(IBallisticTrajectorySettings settings)
    {
      _settings = settings;
    }

    public TrajectoryResult ApplyProjectileTrajectory(Contexts contexts,
      ProjectileModel projectile, Vector3 aimPoint,
      Maybe<AimTargetComponent> targetOpt)
    {
      var speed = projectile.Velocity.magnitude;
      var sourcePos = projectile.Position;

      var destinationPos = aimPoint;
      ClientEntity aimProvider = null;
      var hitPredicted = false;

      // Prediction needs a target in the predictive aim zone and a projectile that allows it;
      // otherwise the plain aim point is used and hitPredicted stays false.
      if (targetOpt.TryGet(out var target) && target.aimZone == AimZoneKind.Predictive &&
          projectile.IsHitPredictionAllowed)
      {
        aimProvider = contexts.client.GetEntityWithEntityIdentity(target.id);
        if (aimProvider != null && aimProvider.hasAimPointProvider)
        {
          // The aim point comes from the target's own provider at the component's index. An entity
          // without a provider leaves the aim point as it is and turns off prediction.
          destinationPos = aimProvider.aimPointProvider.provider
            .GetAimPoint(target.aimPointIndex).position;
          hitPredicted = true;
        }
      }

      // GetInitialAngle and the deviation work in degrees, but Cos and Sin need radians. Example:
      // speed 10 at 39.3° gives xSpeed ≈ 7.74 and ySpeed ≈ 6.33.
      var angle = ApplyAngleDeviation(GetInitialAngle(speed, sourcePos, destinationPos)) * Deg2Rad;
      var xSpeed = speed * Cos(angle);
      var ySpeed = speed * Sin(angle);

      var lateralDirection = (destinationPos - sourcePos)
        .ToLateral().normalized;

      if (hitPredicted)
      {
        var targetVelocity = aimProvider.hasVelocity
          ? aimProvider.velocity.value
          : Vector3.zero;
        var interceptSpeed = xSpeed;

        // With dynamic speed, the lead uses the average speed over the distance to the target's
        // position instead of the horizontal launch speed.
        if (projectile.Entity.hasProjectileDynamicSpeed)
        {
          var projectileDynamicSpeed = projectile.Entity.projectileDynamicSpeed;

          interceptSpeed = MathUtils.CalcAverageSpeed(sourcePos, aimProvider.position.value,
            projectileDynamicSpeed);
        }

        // On success the angle is solved again for the intercept point with a fresh vertical
        // deviation. The lateral direction is also turned around the up axis by a random
        // horizontal deviation. If no intercept is found, the first solution stands.
        if (target.aimZone == AimZoneKind.Predictive &&
            MathUtils.InterceptDirection(destinationPos, sourcePos, targetVelocity,
              interceptSpeed, projectile.MaxPredictionTime, out var interceptPos))
        {
          angle = ApplyAngleDeviation(GetInitialAngle(speed, sourcePos, interceptPos)) *
                  Deg2Rad;
          xSpeed = speed * Cos(angle);
          ySpeed = speed * Sin(angle);
          lateralDirection = (Quaternion.AngleAxis(
                                Range(-_settings.HorizontalAngleDeviation,
                                  _settings.HorizontalAngleDeviation),
                                Vector3.up) *
                              (interceptPos - sourcePos).ToLateral()).normalized;
        }
      }
      
      var velocity = Vector3.up * ySpeed + lateralDirection * xSpeed;

      // Gravity is the same value GetInitialAngle solved with, so the arc matches the computed
      // angle.
      projectile.SetTrajectory(ParabolicTrajectory.Instance);
      projectile.Velocity = velocity;
      projectile.Gravity = _settings.Gravitation;

      // The first flag reports whether a predictive hit was aimed; the second is false on every
      // call.
      return new TrajectoryResult(hitPredicted, false);
    }

    /// <summary>
    /// Solves tan θ = (v² ± √(v⁴ − g(g·s² + 2v²·Δy))) / (g·s) for lateral distance s and height
    /// difference Δy, returning degrees. A negative discriminant means out of reach, so UpAngle is
    /// used. A single root inside [DownAngle, UpAngle] wins, and if both fit the lower one does. If
    /// neither fits, the result is DownAngle when both are below it and UpAngle otherwise. Example:
    /// v 10, s 10, Δy 0, g 9.8 gives roots ≈ 39.3° and ≈ 50.7°, so 39.3° is returned.
    /// </summary>
    public float GetInitialAngle(float speed, Vector3 sourcePos,
      Vector3 destinationPos)
    {
      var v2 = speed * speed;
      var s = (destinationPos - sourcePos).ToLateral().magnitude;
      var ds = destinationPos.y - sourcePos.y;

      var g = _settings.Gravitation;

      var discriminant = v2 * v2 - g * (g * s * s + 2 * v2 * ds);

      var downAngle = _settings.DownAngle;
      var upAngle = _settings.UpAngle;

      if (discriminant < 0f) return upAngle;

      var discriminantSqrt = Sqrt(discriminant);
      var angleA = 180 / PI * Atan((v2 - discriminantSqrt) / (g * s));
      var angleB = 180 / PI * Atan((v2 + discriminantSqrt) / (g * s));

      if (IsInRange(angleA, downAngle, upAngle) && !IsInRange(angleB, downAngle, upAngle))
        return angleA;
      if (!IsInRange(angleA, downAngle, upAngle) && IsInRange(angleB, downAngle, upAngle))
        return angleB;
      if (IsInRange(angleA, downAngle, upAngle) && IsInRange(angleB, downAngle, upAngle))
        return Min(angleA, angleB);
      if (angleA < downAngle && angleB < downAngle) return downAngle;
      if (angleA > upAngle) return upAngle;
      return upAngle;
    }

    private static bool IsInRange(float value, float min, float max)
    {
      return min <= value && value <= max;
    }

    private float ApplyAngleDeviation(float angle)
    {
      // Each call draws a new uniform offset in [-VerticalAngleDeviation, VerticalAngleDeviation]
      // degrees.
      return angle + Range(-_settings.VerticalAngleDeviation,
               _settings.VerticalAngleDeviation);
    }
  }
}
