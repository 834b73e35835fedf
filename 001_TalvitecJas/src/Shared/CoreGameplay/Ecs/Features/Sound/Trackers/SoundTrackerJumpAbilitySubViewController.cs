/*
 * Turns a character's jump ability into sound events. It waits until the entity's move-behaviour
 * collection contains targetBehaviourKind. From then on it compares the active move behaviour and
 * the vertical velocity with last frame's values each frame, and sends PreparingJump, Jump,
 * StartJump and FinishJump. StartJump and FinishJump come in pairs, guarded by _isJumpActivated,
 * and while a jump is open the landing tracker's canPlayEvent is false. With hasNozzles set, it
 * also drives two nozzle-strength sound values from the character's yaw change, its forward speed
 * and whether it is grounded. OnInit must run before OnExecute, since OnExecute reads the entity
 * and the character transform stored there.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Client.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Client.CoreGameplay.Ecs.Views.SubViews;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.Utils;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Sound.Trackers
{
    public class SoundTrackerJumpAbilitySubViewController : SubViewBehaviour, ISubViewOnInit, ISubViewOnExecute
    {
        /// <summary>
        /// Move behaviour kind whose presence in the collection enables the tracker and whose
        /// activity is treated as jumping.
        /// </summary>
        [SerializeField]
        private PhysicsMoveBehaviourKind targetBehaviourKind = PhysicsMoveBehaviourKind.Jump;

        [SerializeField]
        private SoundTrackerLandingFromHeightSubViewController landingFromHeightSubViewController;

        /// <summary>
        /// When left at the enum's zero value, PreparingJump is never sent.
        /// </summary>
        [SerializeField]
        private PhysicsMoveBehaviourKind activationBehaviourKind;

        /// <summary>
        /// When false, an open jump is closed on the first frame with no active move behaviour,
        /// even in the air.
        /// </summary>
        [SerializeField]
        private bool deactivateOnGround = true;

        [SerializeField]
        private bool hasNozzles;

        private const float DeltaYBorder = 0.1f;

        private const float RotationProgressSpeed = 4f;

        private const float RotateBorder = 0.5f;

        private const float ForwardBorder = 2f;

        private const float Range = 100f;

        private Contexts _contexts;

        private ClientEntity _entity;

        private bool _init;

        private float _lastVerticalVelocity;

        private bool _isJumpActivated;

        private PhysicsMoveBehaviourKind _lastBehaviourKind;

        /// <summary>
        /// Eased toward 0, 0.5 or 1 at one unit per second.
        /// </summary>
        private float _bigNozzlesValue;

        /// <summary>
        /// Eased toward -1, 0 or 1 at one unit per second.
        /// </summary>
        private float _smallNozzlesValue;

        private Transform _characterTransform;

        private float _lastBodyRotationY;

        /// <summary>
        /// Smoothed turn direction in -1..1, following the sign of the per-frame yaw change.
        /// </summary>
        private float _rotationProgress;

        public void OnInit(Contexts contexts, ClientEntity entity)
        {
            _contexts = contexts;
            _entity = entity;
            _lastVerticalVelocity = 0f;
            _characterTransform = ((MonoBehaviour)_entity.view.Controller).transform;
        }

        private void FindJumpBehaviour()
        {
            if (!_entity.hasPhysicsMoveBehaviourCollection)
            {
                return;
            }
            foreach (KeyValuePair<PhysicsMoveBehaviourKind, IPhysicsMoveBehaviour> behaviour in _entity.physicsMoveBehaviourCollection.behaviours)
            {
                if (behaviour.Key == targetBehaviourKind)
                {
                    _init = true;
                    break;
                }
            }
        }

        public void OnExecute(float deltaTime)
        {
            // Until the target behaviour is registered, a frame only searches for it; if it never
            // appears, nothing else ever runs.
            if (!_init)
            {
                FindJumpBehaviour();
                return;
            }
            if (hasNozzles)
            {
                UpdateNozzles(deltaTime);
            }

            float verticalVelocity = GetVerticalVelocity();
            if (!_entity.hasPhysicsMoveBehaviour)
            {
                if (_isJumpActivated && ((_entity.hasGrounded && deactivateOnGround) || !deactivateOnGround))
                {
                    Stop();
                }
                _lastVerticalVelocity = verticalVelocity;

                // Resetting the last kind lets PreparingJump fire again the next time the
                // activation behaviour starts.
                _lastBehaviourKind = PhysicsMoveBehaviourKind.Unknown;
                return;
            }

            PhysicsMoveBehaviourKind behaviourKind = _entity.physicsMoveBehaviour.behaviourKind;
            // Edge-triggered: PreparingJump is sent only on the frame the active behaviour
            // switches to activationBehaviourKind, not on every frame it stays active.
            if (activationBehaviourKind != 0 && behaviourKind == activationBehaviourKind && _lastBehaviourKind != behaviourKind)
            {
                ActivationAbility();
            }
            _lastBehaviourKind = behaviourKind;

            if (behaviourKind != targetBehaviourKind)
            {
                // With another behaviour active, the jump is closed only on the ground, whatever
                // deactivateOnGround says.
                if (_isJumpActivated && _entity.hasGrounded)
                {
                    Stop();
                }
                _lastVerticalVelocity = verticalVelocity;
                return;
            }
            // Rising vertical velocity counts as a push. Going from 2 to 5 sends Jump, and each
            // further rising frame sends it again, while StartJump goes out only once per open
            // jump.
            if (verticalVelocity > _lastVerticalVelocity)
            {
                Jump(useSingleJump: true);
            }
            _lastVerticalVelocity = verticalVelocity;
        }

        private void ActivationAbility()
        {
            SoundMapComponentHelper.TrySendSoundEvent(_contexts.client, _entity, SoundEvents.PreparingJump);
        }

        private void Jump(bool useSingleJump)
        {
            // The Jump event is skipped when the airborne nozzle path opens the jump instead of
            // rising velocity.
            if (useSingleJump)
            {
                SoundMapComponentHelper.TrySendSoundEvent(_contexts.client, _entity, SoundEvents.Jump);
            }

            if (_isJumpActivated)
            {
                return;
            }
            _isJumpActivated = true;
            SoundMapComponentHelper.TrySendSoundEvent(_contexts.client, _entity, SoundEvents.StartJump);
            if ((bool)landingFromHeightSubViewController)
            {
                landingFromHeightSubViewController.canPlayEvent = false;
            }
        }

        private void Stop()
        {
            _isJumpActivated = false;
            SoundMapComponentHelper.TrySendSoundEvent(_contexts.client, _entity, SoundEvents.FinishJump);
            if ((bool)landingFromHeightSubViewController)
            {
                landingFromHeightSubViewController.canPlayEvent = true;
            }
        }

        private float GetVerticalVelocity()
        {
            if (!_entity.hasVelocity)
            {
                return 0f;
            }
            return _entity.velocity.value.y;
        }

        private void UpdateNozzles(float deltaTime)
        {
            UpdateRotationProgress(deltaTime);
            UpdateBigNozzles(deltaTime);
            UpdateSmallNozzles(deltaTime);
        }

        private void UpdateRotationProgress(float deltaTime)
        {
            float y = _characterTransform.localEulerAngles.y;
            float yawDelta = y - _lastBodyRotationY;
            _lastBodyRotationY = y;
            float targetProgress = 0f;
            // Yaw changes of 0.1 degree or less per frame count as not turning.
            if (Mathf.Abs(yawDelta) > 0.1f)
            {
                targetProgress = Mathf.Sign(yawDelta);
            }

            // At 4 units per second, steady turning moves the progress from 0 past 0.5 in about
            // 0.125 s.
            _rotationProgress = Mathf.MoveTowards(_rotationProgress, targetProgress, deltaTime * 4f);
        }

        private void UpdateBigNozzles(float deltaTime)
        {
            Transform transform = _entity.tower.transform;
            Vector3 velocity = (_entity.hasVelocity ? _entity.velocity.value : Vector3.zero);
            // Velocity is taken relative to the tower transform; a z component above 2 selects
            // full strength.
            bool isMovingForwardFast = MathExt.InverseTransformVectorWithLength(transform, velocity).z > 2f;
            float targetStrength = (_isJumpActivated ? (isMovingForwardFast ? 1f : 0.5f) : 0f);
            // Sends only while the value or its target is non-zero, so once the value has eased
            // back to 0 and that 0 has been sent, updates stop until the next jump.
            if (!(Mathf.Abs(_bigNozzlesValue) <= 0f) || !(Mathf.Abs(targetStrength) <= 0f))
            {
                _bigNozzlesValue = Mathf.MoveTowards(_bigNozzlesValue, targetStrength, deltaTime);
                SoundMapComponentHelper.TrySendSoundEventValue(_contexts.client, _entity, SoundEvents.JumperAbilityBigNozzlesStrength, MathExt.CheckInRangeAndClampValue(_bigNozzlesValue, Range));
            }
        }

        private void UpdateSmallNozzles(float deltaTime)
        {
            float targetStrength = 0f;
            if (!_entity.hasGrounded)
            {
                // With nozzles enabled, being airborne alone opens a jump, so leaving the ground
                // without a push also sends StartJump.
                if (!_isJumpActivated)
                {
                    Jump(useSingleJump: false);
                }
                // Turning one way drives the small nozzles with the opposite sign: progress below
                // -0.5 gives +1, above 0.5 gives -1.
                if (_rotationProgress < -0.5f)
                {
                    targetStrength = 1f;
                }
                else if (_rotationProgress > 0.5f)
                {
                    targetStrength = -1f;
                }
            }
            if (!(Mathf.Abs(_smallNozzlesValue) <= 0f) || !(Mathf.Abs(targetStrength) <= 0f))
            {
                _smallNozzlesValue = Mathf.MoveTowards(_smallNozzlesValue, targetStrength, deltaTime);
                SoundMapComponentHelper.TrySendSoundEventValue(_contexts.client, _entity, SoundEvents.JumperAbilitySmallNozzlesStrength, MathExt.CheckInRangeAndClampValue(_smallNozzlesValue, Range));
            }
        }
    }
}
