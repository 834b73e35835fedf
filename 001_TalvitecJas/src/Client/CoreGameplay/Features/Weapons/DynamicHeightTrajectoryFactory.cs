/*
 * Builds a DynamicHeightTrajectory for a projectile that climbs, flies and descends. Its flight
 * length is randomized and, when the target entity exists, capped so the descent starts before the
 * target. Settings are copied per shot into the shared DynamicHeightTrajectorySettings, and the
 * curves are passed as Evaluate delegates.
 */
using System;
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
  public class DynamicHeightTrajectoryFactory : ITrajectoryFactory
  {
    private readonly IDynamicHeightTrajectorySettings _settings;

    public DynamicHeightTrajectoryFactory(IDynamicHeightTrajectorySettings settings)
    {
      _settings = settings;
    }

    public TrajectoryResult ApplyProjectileTrajectory(Contexts contexts,
      ProjectileModel projectile, Vector3 aimPoint, Maybe<AimTargetComponent> targetOpt)
    {
      var source = projectile.Position;
      // One random offset per shot is added to both the free-flight limit and the target-based
      // cap.
      var distanceDeviation = Range(-_settings.DistanceDeviation,
        _settings.DistanceDeviation);

      var maximumDistance = _settings.FlyMaximumDistance + distanceDeviation;

      var lastTargetPosition = Maybe<Vector3>.None;

      if (targetOpt.Map(a => a.id)
        .TryGet(out var targetId))
      {
        var targetEntity = contexts.client.GetEntityWithEntityIdentity(targetId);

        if (targetEntity != null)
        {
          var destination = targetEntity.position.value;
          var distance = source.LateralDistance(destination);
          // The descent starts DescentDistanceTrigger before the target. Example:
          // FlyMaximumDistance 50, offset 1, target 30 away laterally and trigger 5 give Min(51,
          // 26) = 26.
          maximumDistance = Min(
            maximumDistance,
            distance + distanceDeviation - _settings.DescentDistanceTrigger);

          // The end point lies along the projectile's own lateral direction at the target's
          // lateral distance and takes only the target's height, so its x and z are not the
          // target's.
          var endPoint =
            source + projectile.Direction.ToLateralNormalized() * distance;

          lastTargetPosition = Maybe.Some(new Vector3(
            endPoint.x,
            destination.y,
            endPoint.z));
        }
      }

      var trajectory =
        new DynamicHeightTrajectory(
          new Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Trajectories.DynamicHeightTrajectorySettings(
            _settings.ClimbTime,
            _settings.ClimbHeight,
            _settings.ClimbHeightScale.Evaluate,
            _settings.FlyMinimalTime,
            maximumDistance,
            _settings.DescentDistanceTrigger,
            _settings.DescentHeightScale.Evaluate),
          source,
          lastTargetPosition
        );

      projectile.SetTrajectory(trajectory);

      // The first flag is true on every call, whether or not a target was found.
      return new TrajectoryResult(true, false);
    }
  }
}
