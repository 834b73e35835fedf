/*
 * Watches a target transform turn about upDirection and converts that turning into start, finish
 * and continuous time sound events. Each OnAfterExecute measures the wrapped angle change since
 * the last accepted sample. A large enough change keeps a stop countdown alive, and a 0..1
 * rotation time ramps up while the turning keeps one direction. That value reaches timeEvent
 * scaled to 0..100 through a NotifierProperty. startEvent and finishEvent fire when "rotating long
 * enough" flips, and OnDeactivate sends finishEvent if the start was the last event sent.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Sound.Trackers
{
    using Talvitec.Jas.Client.CoreGameplay.Ecs.Services;
    using Talvitec.Jas.Client.CoreGameplay.Ecs.Views.SubViews;
    using Talvitec.Jas.Client.Core.EventsSystem;
    using Talvitec.Jas.Client.Core.ExtendedTypes;
    using Talvitec.Jas.Shared.Utils;
    using UnityEngine;

    public class SoundTrackerTurningSubViewController : SubViewBehaviour, ISubViewOnInit, ISubViewOnAfterExecute, ISubViewOnDeactivate
    {
        [SerializeField]
        private float rotationTreshold = 1.0f;

        /// <summary>
        /// MinDelay keeps the countdown above zero even when stopDelay is set to 0.
        /// InProgressTreshold is the lower bar used once rotation is running. MinRotationTime must
        /// be exceeded before startEvent fires; at the default progressSpeed of 0.5 that takes more
        /// than 0.24 s of ramping.
        /// </summary>
        private const float MinDelay = 0.01f;
        private const float InProgressTreshold = 0.1f;
        private const float MinRotationTime = 0.12f;

        [SerializeField] private Transform target;
        [SerializeField] private Vector3   upDirection;

        [SerializeField] private SoundEvents startEvent = SoundEvents.StartTowerRotation;
        [SerializeField] private SoundEvents finishEvent = SoundEvents.FinishTowerRotation;
        [SerializeField] private SoundEvents timeEvent = SoundEvents.TowerRotationTime;

        [SerializeField] private float stopDelay     = 0.5f;
        [SerializeField] private float progressSpeed = 0.5f;

        private Contexts _contexts;
        private ClientEntity _entity;

        private float _lastAngleY;
        private float _stopDelay;
        private bool _lastRotationState;

        private NotifierProperty<float> _rotationTime;
        private float _lastDeltaAngle;

        private Transform _rootTransform;
        private bool _isSimpleLocalRotation;

        /// <summary>
        /// Rotation is considered ongoing exactly while the stop countdown is positive.
        /// </summary>
        private bool IsRotation => _stopDelay > 0f;

        public void OnInit(Contexts contexts, ClientEntity entity)
        {
            // A zero axis would make every measured angle 0, so Vector3.up is substituted.
            if (upDirection == Vector3.zero)
            {
                upDirection = Vector3.up;
            }

            _contexts = contexts;
            _entity = entity;
            _rotationTime = new NotifierProperty<float>();
            // Each value reported by the property is forwarded multiplied by 100.
            _rotationTime.OnValueChanged.AddSubscription(
                (_, arg) =>
                {
                    SoundMapComponentHelper.TrySendSoundEventValue(_contexts.client, _entity, timeEvent, arg.Value * 100);
                }
            );
            _rootTransform = ((MonoBehaviour)entity.view.Controller).transform;
            // When the target is the entity root, its local Euler angles are read directly.
            // Otherwise its world angles are converted into the root's space first.
            _isSimpleLocalRotation = _rootTransform == target;
            _lastAngleY = GetYAngle();
        }

        public void OnAfterExecute(float deltaTime)
        {
            var isRotation = UpdateRotationState(deltaTime);
            if (isRotation == _lastRotationState)
            {
                return;
            }

            _lastRotationState = isRotation;
            SoundMapComponentHelper.TrySendSoundEvent(
                _contexts.client,
                _entity,
                isRotation ? startEvent : finishEvent
            );
        }

        private bool UpdateRotationState(float deltaTime)
        {
            var currentAngleY = GetYAngle();
            // The difference is wrapped with MathExt.ClampAngle180 before its magnitude is
            // compared.
            var deltaAngle = _lastAngleY - currentAngleY;
            deltaAngle = MathExt.ClampAngle180(deltaAngle);

            var absDif = Mathf.Abs(deltaAngle);
            // This works as hysteresis: starting needs a change above rotationTreshold (1 by
            // default), while staying in rotation needs only more than 0.1. && binds tighter than
            // ||, so each pair is tested on its own.
            if (absDif > rotationTreshold && !IsRotation || absDif > InProgressTreshold && IsRotation)
            {
                _stopDelay = stopDelay + MinDelay;
                // A sign product of zero or less resets the ramp. Otherwise it grows by
                // deltaTime*progressSpeed; for example, 0.02 s at 0.5 adds 0.01 per frame, capped
                // at 1.
                _rotationTime.Value = Mathf.Sign(deltaAngle) * Mathf.Sign(_lastDeltaAngle) <= 0
                    ? 0f
                    : Mathf.Clamp01(_rotationTime.Value + deltaTime * progressSpeed);

                // _lastAngleY moves only on accepted samples, so slow turning keeps accumulating
                // against the old angle until it crosses the threshold.
                _lastAngleY = currentAngleY;
                _lastDeltaAngle = deltaAngle;
            }
            else if (IsRotation)
            {
                // Below threshold while rotating, the countdown runs down and the ramp decays
                // toward 0 at the same rate it rises.
                _stopDelay -= deltaTime;
                _rotationTime.Value = Mathf.MoveTowards(_rotationTime.Value, 0.0f, deltaTime * progressSpeed);
            }
            else
            {
                // When idle, the time value is pinned at 0.
                _rotationTime.Value = 0.0f;
            }

            // Both conditions are needed: the countdown must be live and the ramp must be past
            // MinRotationTime, which filters out short twitches.
            return IsRotation && _rotationTime.Value > MinRotationTime;
        }

        private float GetYAngle()
        {
            if (_isSimpleLocalRotation)
            {
                // The magnitude of the scaled Euler angles is never negative.
                return Vector3.Scale(target.localEulerAngles, upDirection).magnitude;
            }

            var angles = target.eulerAngles;
            angles = MathExt.InverseTransformVectorWithLength(_rootTransform, angles);
            return Vector3.Scale(angles, upDirection).magnitude;
        }

        public void OnDeactivate(ClientEntity entity)
        {
            // finishEvent is sent only if the last event sent was a start.
            if (!_lastRotationState)
            {
                return;
            }

            SoundMapComponentHelper.TrySendSoundEvent(
                _contexts.client,
                _entity,
                finishEvent
            );
            _rotationTime.Value = 0f;
        }
    }
}
