/*
 * Flies a projectile in three stages: a timed climb whose height follows a curve, a level flight,
 * and a descent that curves down to the destination height and then drops straight down. Each
 * instance belongs to one projectile, because Next advances stage timers and distances on it every
 * frame. Distances are measured on the horizontal plane between the previous and current entity
 * positions. Horizontal motion uses the full speed of the entity's velocity. A stage change resets
 * the stage timer and stage distance but not the total distance.
 */
using System;
using Talvitec.Jas.Shared.Exceptions;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Trajectories
{
    public partial class DynamicHeightTrajectory : ITrajectory
    {
        private readonly DynamicHeightTrajectorySettings _settings;
        private readonly Vector3 _climbStartPosition;
        private readonly Maybe<Vector3> _destinationPosition;

        /// <summary>
        /// The position seen on the previous call; the gap to the current position feeds the
        /// distance counters.
        /// </summary>
        private Vector3 _lastPosition;

        private TrajectoryStage _stage;
        private float _stageTime;
        private float _stageDistance;
        /// <summary>
        /// Horizontal distance since launch across all stages, compared with FlyMaximumDistance.
        /// </summary>
        private float _totalDistance;
        private Vector3 _descentStartPosition;
        private float _descentHeight;

        public DynamicHeightTrajectory(DynamicHeightTrajectorySettings settings, Vector3 startPosition,
            Maybe<Vector3> destinationPosition)
        {
            _settings = settings;
            _climbStartPosition = startPosition;
            _lastPosition = startPosition;
            _destinationPosition = destinationPosition;

            _stage = TrajectoryStage.Climb;
        }

        public Vector3 Next(Contexts contexts, ClientEntity entity, float dt, out bool orientationChanged)
        {
            var currentPosition = entity.position.value;
            // Height is ignored, so climbing and descending add nothing to the distance.
            var distanceDelta =
                Vector3.Distance(new Vector3(currentPosition.x, 0, currentPosition.z),
                    new Vector3(_lastPosition.x, 0, _lastPosition.z));

            var velocity = entity.velocity.value;
            var horizontalVelocity = new Vector3(velocity.x, 0, velocity.z);
            // Puts the whole speed into horizontal motion, so a vertical part of the velocity
            // still moves the projectile sideways. A purely vertical velocity normalizes to zero
            // and gives no sideways motion.
            var lateralVelocity = horizontalVelocity.normalized * velocity.magnitude;

            _stageTime += dt;
            _stageDistance += distanceDelta;
            _totalDistance += distanceDelta;

            try
            {
                switch (_stage)
                {
                    case TrajectoryStage.Climb:
                        orientationChanged = true;
                        return UpdateClimb(currentPosition, lateralVelocity, dt);
                    case TrajectoryStage.Fly:
                        orientationChanged = true;
                        return UpdateFly(currentPosition, lateralVelocity, dt);
                    case TrajectoryStage.Descent:
                        orientationChanged = true;
                        return UpdateDescent(entity, currentPosition, lateralVelocity, dt);
                    default:
                        throw new JasException($"Unexpected trajectory step: {_stage}");
                }
            }
            finally
            {
                // Runs even when the switch throws, so the next call measures distance from this
                // frame's position.
                _lastPosition = currentPosition;
            }
        }

        private Vector3 UpdateClimb(Vector3 currentPosition, Vector3 lateralVelocity, float dt)
        {
            // InverseLerp clamps to 0..1. With ClimbTime 2 and 1 second into the stage the
            // percentage is 0.5, and the height becomes the launch height plus
            // ClimbHeightScale(0.5) times ClimbHeight.
            var percentage = Mathf.InverseLerp(0, _settings.ClimbTime, _stageTime);
            var heightChange = _settings.ClimbHeightScale(percentage) * _settings.ClimbHeight;
            var nextPosition = currentPosition + lateralVelocity * dt;

            // The switch to Fly takes effect next frame; this frame still returns the climb
            // height.
            if (percentage >= 1)
            {
                ChangeStage(TrajectoryStage.Fly);
            }

            return new Vector3(nextPosition.x, _climbStartPosition.y + heightChange, nextPosition.z);
        }

        private Vector3 UpdateFly(Vector3 currentPosition, Vector3 lateralVelocity, float dt)
        {
            // Lateral velocity has no vertical part, so flight keeps the current height.
            var nextPosition = currentPosition + lateralVelocity * dt;

            if (IsFlyFinished())
            {
                ChangeStageToDescent(nextPosition);
            }
            
            return nextPosition;
        }

        private Vector3 UpdateDescent(ClientEntity projectile, Vector3 currentPosition,
            Vector3 lateralVelocity, float dt)
        {
            // After DescentDistanceTrigger of horizontal travel in this stage, the projectile
            // falls vertically at its full speed with no sideways motion.
            if (_stageDistance >= _settings.DescentDistanceTrigger)
            {
                return currentPosition + Vector3.down * projectile.velocity.value.magnitude * dt;
            }

            var percentage = Mathf.InverseLerp(0, _settings.DescentDistanceTrigger, _stageDistance);
            var heightChange = _settings.DescentHeightScale(percentage) * _descentHeight;
            var nextPosition = currentPosition + lateralVelocity * dt;

            // A DescentHeightScale of 1 keeps the descent start height, and 0 reaches the target
            // height. Example: start height 20 and target 5 give _descentHeight 15, so a scale of
            // 0.4 gives 5 + 6 = 11.
            return new Vector3(nextPosition.x, _descentStartPosition.y - _descentHeight + heightChange,
                nextPosition.z);
        }

        private bool IsFlyFinished()
        {
            // Flight ends only after FlyMinimalTime in this stage and once the total distance,
            // climb included, reaches FlyMaximumDistance.
            if (_stageTime < _settings.FlyMinimalTime)
            {
                return false;
            }

            return _totalDistance >= _settings.FlyMaximumDistance;
        }

        /// <summary>
        /// The descent drops from where it starts to the destination's height, or back to the
        /// launch height when there is no destination.
        /// </summary>
        private void ChangeStageToDescent(Vector3 position)
        {
            _descentStartPosition = position;
            var targetHeight = _destinationPosition.TryGet(out var destination)
                ? destination.y
                : _climbStartPosition.y;
            // Negative when the target is above the descent start, which makes the curve rise
            // instead of fall.
            _descentHeight = position.y - targetHeight;
            ChangeStage(TrajectoryStage.Descent);
        }

        private void ChangeStage(TrajectoryStage newStage)
        {
            _stage = newStage;
            _stageTime = 0;
            _stageDistance = 0;
        }

        private enum TrajectoryStage
        {
            Climb,
            Fly,
            Descent
        }
    }

    /// <summary>
    /// Immutable parameters for DynamicHeightTrajectory; both scale functions take a stage
    /// percentage in 0..1.
    /// </summary>
    public class DynamicHeightTrajectorySettings
    {
        public readonly float ClimbTime;
        public readonly float ClimbHeight;
        public readonly Func<float, float> ClimbHeightScale;

        public readonly float FlyMinimalTime;
        public readonly float FlyMaximumDistance;
        public readonly float DescentDistanceTrigger;
        public readonly Func<float, float> DescentHeightScale;

        public DynamicHeightTrajectorySettings(float climbTime, float climbHeight,
            Func<float, float> climbHeightScale, float flyMinimalTime, float flyMaximumDistance,
            float descentDistanceTrigger, Func<float, float> descentHeightScale)
        {
            ClimbTime = climbTime;
            ClimbHeight = climbHeight;
            ClimbHeightScale = climbHeightScale;
            FlyMinimalTime = flyMinimalTime;
            FlyMaximumDistance = flyMaximumDistance;
            DescentDistanceTrigger = descentDistanceTrigger;
            DescentHeightScale = descentHeightScale;
        }
    }
}
