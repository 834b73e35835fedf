/*
 * Steers a projectile toward an entity or a fixed point after it has flown on another trajectory
 * for an initial time. Each frame it finds the target position and leads it by the target's
 * velocity, for a time that grows with distance. It then turns the velocity toward that point by a
 * limited angle while keeping speed. A random offset chosen once at construction shifts every aim
 * point. The last point read from a target's aim-point provider is kept for frames when the target
 * cannot supply one.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Trajectories
{
    public class HomingTrajectory : ITrajectory
    {
        private readonly IHomingSettings _settings;
        /// <summary>
        /// Left holds a target entity id, right a fixed world point.
        /// </summary>
        private readonly Either<CcgEntityId, Vector3> _target;
        private readonly ITrajectory _originalTrajectory;
        private readonly Vector3 _aimPointOffset;
        private readonly int _aimPointIndex;
        private Vector3 _lastTargetPosition;

        public HomingTrajectory(IHomingSettings settings, Either<CcgEntityId, Vector3> target,
            ITrajectory originalTrajectory, int aimPointIndex)
        {
            _settings = settings;
            _target = target;
            _originalTrajectory = originalTrajectory;

            // Each axis is drawn on its own from -AimPointRadiusDispersion to
            // +AimPointRadiusDispersion, so the offset lies in a cube rather than a sphere.
            var aimDispersionX = UnityEngine.Random.Range(-_settings.AimPointRadiusDispersion,
                _settings.AimPointRadiusDispersion);
            var aimDispersionY = UnityEngine.Random.Range(-_settings.AimPointRadiusDispersion,
                _settings.AimPointRadiusDispersion);
            var aimDispersionZ = UnityEngine.Random.Range(-_settings.AimPointRadiusDispersion,
                _settings.AimPointRadiusDispersion);
            _aimPointOffset = new Vector3(aimDispersionX, aimDispersionY, aimDispersionZ);
            _aimPointIndex = aimPointIndex;
        }

        public Vector3 Next(Contexts contexts, ClientEntity projectile, float dt, out bool orientationChanged)
        {
            // While lifeTime is at most OriginalTrajectoryTime, the wrapped trajectory moves the
            // projectile and sets orientationChanged.
            if (projectile.lifeTime.value <= _settings.OriginalTrajectoryTime)
            {
                return _originalTrajectory.Next(contexts, projectile, dt, out orientationChanged);
            }

            var context = contexts.client;
            var currentPosition = projectile.position.value;
            var currentVelocity = projectile.hasVelocity ? projectile.velocity.value : Vector3.zero;
            GetTargetPositionAndVelocity(context, out var targetPosition, out var targetVelocity);
            // Closer than MinDistancePredict gives 0 and farther than MaxDistancePredict gives 1.
            // Example: min 5, max 25 and distance 15 give 0.5. The lead time is then half of
            // MaxTimePrediction, and the turn rate lies halfway between MaxRotateSpeed and
            // MinRotateSpeed.
            var leadTimePercentage =
                Mathf.InverseLerp(_settings.MinDistancePredict, _settings.MaxDistancePredict,
                    Vector3.Distance(currentPosition, targetPosition));

            var predictedTargetPosition = PredictPosition(targetPosition, targetVelocity, leadTimePercentage);
            var rotationSpeed = Mathf.Lerp(_settings.MaxRotateSpeed, _settings.MinRotateSpeed, leadTimePercentage);
            var currentRotation = Quaternion.LookRotation(currentVelocity);
            var nextRotation = Quaternion.LookRotation(predictedTargetPosition - currentPosition);

            // Turns by at most rotationSpeed times dt degrees this frame, so near targets get the
            // faster turn rate.
            var rotation = Quaternion.RotateTowards(currentRotation, nextRotation, rotationSpeed * dt);
            // Speed is kept and only the direction changes.
            var nextVelocity = rotation * Vector3.forward * currentVelocity.magnitude;
            projectile.ReplaceVelocity(nextVelocity);

            // Skips tiny velocities so the direction is never set from a near-zero vector.
            if (projectile.hasDirection && nextVelocity.sqrMagnitude >= 0.01f)
            {
                projectile.ReplaceDirection(nextVelocity.normalized);
            }

            orientationChanged = true;
            return currentPosition + nextVelocity * dt;
        }

        private Vector3 PredictPosition(Vector3 targetPosition, Vector3 targetVelocity, float leadTimePercentage)
        {
            var predictedTime = Mathf.Lerp(0, _settings.MaxTimePrediction, leadTimePercentage);
            return targetPosition + targetVelocity * predictedTime;
        }

        private void GetTargetPositionAndVelocity(ClientContext context, out Vector3 position, out Vector3 velocity)
        {
            if (FindTarget(context).TryGet(out var targetEntity))
            {
                if (targetEntity.hasAimPointProvider)
                {
                    position = targetEntity.aimPointProvider.provider.GetAimPoint(_aimPointIndex).position +
                               _aimPointOffset;
                    _lastTargetPosition = position;
                    velocity = targetEntity.hasVelocity ? targetEntity.velocity.value : Vector3.zero;
                    return;
                }

                // For a target entity without an aim-point provider, the cached point is reused.
                // It stays the zero vector until a provider point has been read.
                position = _lastTargetPosition;
                velocity = Vector3.zero;
                return;
            }

            if (!_target.TryGetRight(out position))
            {
                // A missing target entity keeps the last provider point and counts as stationary.
                position = _lastTargetPosition;
                velocity = Vector3.zero;
                return;
            }

            // Fixed points get the same random offset as entity aim points.
            position += _aimPointOffset;
            velocity = Vector3.zero;
        }

        private Maybe<ClientEntity> FindTarget(ClientContext context)
        {
            if (!_target.TryGetLeft(out var entityIdentity))
            {
                return Maybe<ClientEntity>.None;
            }

            var targetEntity = context.GetEntityWithEntityIdentity(entityIdentity);
            if (targetEntity == null)
            {
                return Maybe<ClientEntity>.None;
            }

            return Maybe<ClientEntity>.Some(targetEntity);
        }
    }
}
