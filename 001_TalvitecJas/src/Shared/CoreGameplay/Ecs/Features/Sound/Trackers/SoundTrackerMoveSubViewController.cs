/*
 * Feeds locomotion sounds from the entity's velocity. Each frame, the grounded velocity is split
 * into forward and strafe parts relative to the view's transform and eased with MoveTowards. The
 * results are sent as MoveSpeedForward and MoveSpeedStrafe values through two NotifierProperty
 * subscriptions, and the sum of the eased magnitudes decides when MoveStart and MoveFinish are
 * sent. Order within a frame matters: targets are computed, then eased, then the start/finish
 * state is updated, so the value subscriptions read _isStarted as it was before that update.
 * OnInit builds the properties, so it must run before OnExecute or OnDeactivate.
 */
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.ExtendedTypes;
using Talvitec.Jas.Client.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Client.CoreGameplay.Ecs.Views.SubViews;
using Talvitec.Jas.Shared.Utils;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Sound.Trackers
{
    public class SoundTrackerMoveSubViewController : SubViewBehaviour, ISubViewOnInit, ISubViewOnExecute, ISubViewOnDeactivate
    {
        [SerializeField]
        private float smoothSpeed = 2f;

        [SerializeField]
        private float maxForwardSpeed = 5f;

        [SerializeField]
        private float maxBackwardSpeed = 5f;

        [SerializeField]
        private float maxStrafeSpeed = 5f;

        private const float MoveSpeedBorder = 0.01f;

        private const float Range = 100f;

        private Contexts _contexts;

        private ClientEntity _entity;

        private Transform _transform;

        private float _targetSpeedForward;

        /// <summary>
        /// Eased forward speed; each assignment goes through the subscription set up in
        /// InitSpeedValues.
        /// </summary>
        private NotifierProperty<float> _speedForward;

        private float _targetSpeedStrafe;

        private NotifierProperty<float> _speedStrafe;

        private bool _isStarted;

        /// <summary>
        /// Sums of the absolute eased speeds for this frame and the last, so neither is ever
        /// negative.
        /// </summary>
        private float _currentSpeed;

        private float _lastSpeed;

        public void OnInit(Contexts contexts, ClientEntity entity)
        {
            _contexts = contexts;
            _entity = entity;
            _transform = ((MonoBehaviour)_entity.view.Controller).transform;
            InitSpeedValues();
        }

        public void OnExecute(float deltaTime)
        {
            UpdateMovingSpeed(deltaTime);
        }

        private void InitSpeedValues()
        {
            _speedForward = new NotifierProperty<float>(TypeDispatchEventMode.ValueChange);
            _speedForward.OnValueChanged.AddSubscription(delegate(object _, GenericEventArg<float> arg)
            {
                // While movement has not started, the sound parameter is held at 0.
                float value = ((!_isStarted) ? 0f : arg.Value);
                SoundMapComponentHelper.TrySendSoundEventValue(_contexts.client, _entity, SoundEvents.MoveSpeedForward, value);
            });
            _speedStrafe = new NotifierProperty<float>(TypeDispatchEventMode.ValueChange);
            _speedStrafe.OnValueChanged.AddSubscription(delegate(object _, GenericEventArg<float> arg)
            {
                float value = ((!_isStarted) ? 0f : arg.Value);
                SoundMapComponentHelper.TrySendSoundEventValue(_contexts.client, _entity, SoundEvents.MoveSpeedStrafe, value);
            });
            // Zeros are sent directly here, since no assignment to the properties has happened
            // yet.
            SoundMapComponentHelper.TrySendSoundEventValue(_contexts.client, _entity, SoundEvents.MoveSpeedForward, 0f);
            SoundMapComponentHelper.TrySendSoundEventValue(_contexts.client, _entity, SoundEvents.MoveSpeedStrafe, 0f);
        }

        private void UpdateMovingSpeed(float deltaTime)
        {
            UpdateSpeeds();
            CalculateEventSpeeds(deltaTime);
            UpdateStartFinish();
        }

        private void UpdateStartFinish()
        {
            if (_isStarted)
            {
                // Both speeds are sums of absolute values, so their product is zero or less only
                // when one of them is 0. Movement also ends when the forward target is within 0.01
                // of zero, which includes pure strafing.
                if (FloatUtils.AlmostZero(_targetSpeedForward, 0.01f) || _currentSpeed * _lastSpeed <= 0f)
                {
                    _isStarted = false;
                    SoundMapComponentHelper.TrySendSoundEvent(_contexts.client, _entity, SoundEvents.MoveFinish);
                }
            }
            else if (_currentSpeed > _lastSpeed && _currentSpeed > 0.01f)
            {
                // Starts only on a rising speed above 0.01, so a speed that is still decaying
                // after MoveFinish does not restart it. Because easing already ran this frame,
                // that frame's value events still carried 0.
                _isStarted = true;
                SoundMapComponentHelper.TrySendSoundEvent(_contexts.client, _entity, SoundEvents.MoveStart);
            }
        }

        private void CalculateEventSpeeds(float deltaTime)
        {
            // The step scales with frame time: with deltaTime 0.02 and smoothSpeed 2, each speed
            // can move by 4 per frame.
            float speedStep = deltaTime * 100f * smoothSpeed;
            _speedForward.Value = Mathf.MoveTowards(_speedForward.Value, _targetSpeedForward, speedStep);
            _speedStrafe.Value = Mathf.MoveTowards(_speedStrafe.Value, _targetSpeedStrafe, speedStep);
            _lastSpeed = _currentSpeed;
            _currentSpeed = Mathf.Abs(_speedForward.Value) + Mathf.Abs(_speedStrafe.Value);
        }

        private void UpdateSpeeds()
        {
            _targetSpeedForward = 0f;
            _targetSpeedStrafe = 0f;
            // In the air or without velocity the targets stay 0, so the eased speeds fall toward
            // 0.
            if (!_entity.hasVelocity || !_entity.hasGrounded)
            {
                return;
            }
            Vector3 velocity = _entity.velocity.value;
            // Without an acceleration component the velocity stands in for it, so the sign tests
            // below always pass.
            Vector3 acceleration = (_entity.hasAcceleration ? _entity.acceleration.Value : velocity);
            if (!(velocity.sqrMagnitude <= 0f))
            {
                Vector3 localVelocity = MathExt.InverseTransformVectorWithLength(_transform, velocity);
                Vector3 localAcceleration = MathExt.InverseTransformVectorWithLength(_transform, acceleration);
                // A component drops to 0 when velocity and acceleration point opposite ways on
                // that axis: local velocity z 3 with acceleration z -2 gives a product of -6 and
                // no forward speed. The sign of z picks the forward or backward limit, and z of 0
                // uses the backward one.
                _targetSpeedForward = ((localVelocity.z * localAcceleration.z >= 0f) ? MathExt.CheckInRangeAndClampValue(localVelocity.z, (localVelocity.z > 0f) ? maxForwardSpeed : maxBackwardSpeed, Range) : 0f);
                _targetSpeedStrafe = ((localVelocity.x * localAcceleration.x >= 0f) ? MathExt.CheckInRangeAndClampValue(localVelocity.x, maxStrafeSpeed, Range) : 0f);
            }
        }

        public void OnDeactivate(ClientEntity entity)
        {
            // MoveFinish is sent even if movement had not started; zeroing the properties makes
            // any change they report carry 0.
            SoundMapComponentHelper.TrySendSoundEvent(_contexts.client, _entity, SoundEvents.MoveFinish);
            _speedForward.Value = 0f;
            _speedStrafe.Value = 0f;
        }
    }
}
