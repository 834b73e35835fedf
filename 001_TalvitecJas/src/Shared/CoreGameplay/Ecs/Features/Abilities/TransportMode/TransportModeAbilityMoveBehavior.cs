/*
 * Physics movement used while a character is in transport mode. Each step, the side stick and view
 * angle give a target direction. The body turns toward that direction at a limited rate, and the
 * existing lateral speed is redirected along the body's forward axis, or its backward axis when
 * reversing. Acceleration along that axis comes from an acceleration curve evaluated at the
 * fraction of max speed. UpdateReverseState must be called to pick the reverse state, and the last
 * turn step is exposed through GetDeltaTurnAngle.
 */
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Animation;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Sight;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Client.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Shared.Utils;
using Talvitec.Jas.Client.Utils;
using Talvitec.Meta.Engine.Core.Engine.Model;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.TransportMode
{
    public class TransportModeAbilityMoveBehavior : IPhysicsMoveBehaviour, IMetaDataSlave, IDeltaTurnAngle
    {
        /// <summary>
        /// Refreshed from the entity's view in Execute and UpdateReverseState before it is used.
        /// </summary>
        private Transform _body;
        
        private readonly float _turnSpeed;
        private readonly AnimationCurve _accelerationCurve;
        private readonly float _maxAcceleration;
        private readonly float _maxSpeed;

        /// <summary>
        /// The turn applied in the last UpdateBodyOrientation, in degrees, returned by
        /// GetDeltaTurnAngle.
        /// </summary>
        private float _deltaTurnAngle;
        /// <summary>
        /// Set only by UpdateReverseState; while true, movement runs along the body's backward axis
        /// and the turn angle is measured from it.
        /// </summary>
        private bool _isReverse;
        
        public PhysicsImmunityKind Immunity => PhysicsImmunityKind.None;

        public TransportModeAbilityMoveBehavior(float turnSpeed, float maxAcceleration,
            float maxSpeed, AnimationCurve accelerationCurve)
        {
            _turnSpeed = turnSpeed;
            _maxAcceleration = maxAcceleration;
            _maxSpeed = maxSpeed;
            _accelerationCurve = accelerationCurve;
        }

        public void Prepare(JasGameConfig config, BlueprintId sourceId, ClientEntity entity)
        {
        }

        public void Execute(Contexts contexts, ClientEntity entity, InputComponent input, float deltaTime)
        {
            if (!entity.hasView)
            {
                return;
            }

            _body = entity.view.Controller.Transform;
            var viewAngle = SightComponentHelper.GetViewAngle(entity);
            // Forward input is fixed at 1 and only the side stick steers, so the target always
            // points ahead of the view, within 90 degrees of it.
            var targetMoveDirection = GetMoveDirection(input.MoveDirection.x, viewAngle);
            
            var lateralForward = _body.forward.ToLateral().normalized;
            if (_isReverse)
            {
                // In reverse, the drive axis becomes the body's backward direction.
                lateralForward *= -1;
            }

            // Velocity is aimed along the body axis, not at the stick direction; the stick only
            // turns the body, which then carries the velocity round over later steps.
            UpdateVelocityAndAcceleration(entity, lateralForward);
            UpdateBodyOrientation(targetMoveDirection, deltaTime);

            GroundCheckUtils.UpdateEdgeFall(entity, deltaTime);
            // Position and rotation are read back from the transform, which was rotated above, so
            // the entity matches the view.
            entity.ReplacePosition(_body.position);
            entity.ReplaceBodyRotation(_body.rotation);
        }

        /// <summary>
        /// Keeps the current lateral speed but points it along the given axis, leaves vertical
        /// velocity untouched, and sets the acceleration and max lateral speed.
        /// </summary>
        private void UpdateVelocityAndAcceleration(ClientEntity entity, Vector3 targetMoveDirection)
        {
            var velocity = entity.hasVelocity ? entity.velocity.value : Vector3.zero;
            var lateralVelocity = new Vector3(velocity.x, 0, velocity.z);

            var speed = lateralVelocity.magnitude;
            // Clamps the full velocity, vertical part included, to max speed before choosing
            // acceleration. For example, a velocity of 20 with max 16 evaluates the curve at ratio
            // 1.
            var clampedSpeed = Vector3.ClampMagnitude(velocity, _maxSpeed).magnitude;
            var acceleration = GetAcceleration(clampedSpeed);

            lateralVelocity = targetMoveDirection.normalized * speed;
            entity.ReplaceVelocity(new Vector3(lateralVelocity.x, velocity.y, lateralVelocity.z));
            entity.ReplaceAcceleration(targetMoveDirection * acceleration);
            entity.ReplaceMaxLateralSpeed(_maxSpeed);
        }

        /// <summary>
        /// Rotates the body about its vertical axis toward the target by at most turnSpeed ×
        /// deltaTime degrees and records the applied angle in _deltaTurnAngle.
        /// </summary>
        private void UpdateBodyOrientation(Vector3 targetMoveDirection, float deltaTime)
        {
            var bodyForward = _body.forward;
            
            var targetOrientation = new Vector3(targetMoveDirection.x, 0, targetMoveDirection.z);
            var bodyLateralOrientation = new Vector3(bodyForward.x, 0, bodyForward.z);
            
            // The angle is signed around Vector3.down, so its sign gives the yaw direction that is
            // added to the body's Euler Y below.
            _deltaTurnAngle = Vector3.SignedAngle(targetOrientation, bodyLateralOrientation, Vector3.down);
            if (_isReverse)
            {
                // When reversing, the angle is measured from the backward axis by adding 180 and
                // wrapping into the -180..180 range.
                _deltaTurnAngle = (_deltaTurnAngle + 180).ClampAngle180();
            }
            
            var sign = Mathf.Sign(_deltaTurnAngle);
            var absAngle = Mathf.Abs(_deltaTurnAngle);
            
            // Angles past 90 are folded, so 120 becomes 60 with the same sign; the step below can
            // never turn further than that folded value.
            if (absAngle > 90)
            {
                absAngle = 180 - absAngle;
            }

            // The step is turnSpeed × deltaTime, capped at the remaining angle. For example, 45 ×
            // 0.02 gives 0.9 degrees, and with only 0.5 degrees left it gives 0.5.
            _deltaTurnAngle = Mathf.Clamp(_turnSpeed * deltaTime, 0, absAngle) * sign;
            _body.rotation = Quaternion.Euler(_body.rotation.eulerAngles + new Vector3(0, _deltaTurnAngle, 0));
        }
        
        /// <summary>
        /// Rotates the vector (side, 0, 1) by the view yaw and normalises it. For example, side 1
        /// with view 0 gives roughly (0.707, 0, 0.707), 45 degrees to the right.
        /// </summary>
        private static Vector3 GetMoveDirection(float sideStick, float viewAngle)
        {
            var viewRotation = Quaternion.Euler(0, viewAngle, 0);
            return (viewRotation * new Vector3(sideStick, 0, 1f)).normalized;
        }
        
        /// <summary>
        /// Returns 0 without a curve. Otherwise speed/maxSpeed is clamped to 0..1, evaluated on the
        /// curve and scaled by max acceleration. For example, speed 8 with max 16 gives ratio 0.5,
        /// and the default flat curve then yields the full 8.
        /// </summary>
        private float GetAcceleration(float speed)
        {
            if (_accelerationCurve == null)
            {
                return 0;
            }
            
            var speedRatio = speed / _maxSpeed;
            if (speedRatio < 0)
            {
                speedRatio = 0;
            }
            else if (speedRatio > 1)
            {
                speedRatio = 1;
            }

            return _accelerationCurve.Evaluate(speedRatio) * _maxAcceleration;
        }

        public float GetDeltaTurnAngle()
        {
            return _deltaTurnAngle;
        }

        /// <summary>
        /// Needs the entity's view and reads its MonoBehaviour transform; it fixes whether the
        /// current run drives forward or backward.
        /// </summary>
        public void UpdateReverseState(ClientEntity entity)
        {
            _body = ((MonoBehaviour)entity.view.Controller).transform;
            var viewAngle = SightComponentHelper.GetViewAngle(entity);
            _isReverse = ReverseMovementComponentHelper.IsReverse(entity, _body.eulerAngles.y, viewAngle);
        }
    }
}
