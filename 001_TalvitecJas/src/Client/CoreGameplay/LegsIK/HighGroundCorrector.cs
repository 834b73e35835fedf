/*
 * Smooths the vertical offset of this transform against its parent when the ground height under
 * the entity jumps. On each executed grounded frame it puts the world Y back to the height saved
 * last frame. It then lets a damped spring pull the local Y back to zero, clamped to ±maxDeltaY,
 * with a bounce budget that decides when the spring may stop. In the air it eases the local
 * position to zero and builds up fly speed and time, which on landing become a downward spring
 * speed and the onLanding argument. As a physics part it stores the saved position as an offset
 * from the root and rebuilds it on restore before running the frame again.
 */
using System;
using Talvitec.Jas.Client.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Client.CoreGameplay.Ecs.Views.SubViews;
using Talvitec.Jas.Shared.CoreGameplay.Ecs;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.Utils;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.LegsIK
{
    public class HighGroundCorrector : SubViewBehaviour, ISubViewOnExecute, IPhysicsPart, ISubViewOnActivate, ISubViewOnDeactivate, ISubViewOnInit
    {
        /// <summary>
        /// Snapshot passed through Store and Restore; holding an offset instead of a world position
        /// lets the restore follow a moved root.
        /// </summary>
        private class HighGroundCorrectorState : IPhysicsPartState
        {
            public Vector3 savedPositionOffset;
        }
        /// <summary>
        /// Called on the first grounded frame after flight with half the fly time, so with
        /// MaxFlyTime 2 the argument is at most 1.
        /// </summary>
        public Action<float> onLanding;

        [Header("Spring")]
        [SerializeField] private float spring = 2;
        /// <summary>
        /// Used instead of spring while the offset moves away from zero, so overshoot is braked
        /// harder than the return is pulled.
        /// </summary>
        [SerializeField] private float damping = 10;
        [SerializeField] private float maxSpeed = 4;

        [Tooltip("If character has CharacterController maxDeltaY must be equal to StepOffset")]
        [SerializeField] private float maxDeltaY = 0.5f;
        /// <summary>
        /// Number of zero crossings of local Y that must pass after the offset exceeds StableBorder
        /// before the spring may be stopped.
        /// </summary>
        [SerializeField] private int maxBounceCount = 2;
        
        [Header("Fly")]
        [SerializeField] private float speedAfterFly = 4;
        [SerializeField] private float flyAcceleration = 6;

        private const int MaxLodLevel = 1;
        private const float CenterSpeedInFly = 10;
        private const float StableBorder = 0.75f;
        private const float StopSpringSpeed = 8;
        private const float StopSpringBorder = 0.3f;
        private const float MaxFlyTime = 2f;
        private const float FinalStopSpeed = 2.5f;
        private const float FixLastPositionTimeOnAbnormalMovement = 1f;
        /// <summary>
        /// Squared multiplier: 4 means a lateral speed above twice the max speed counts as
        /// abnormal.
        /// </summary>
        private const float SqrAbnormalMoveMul = 4;
        private Transform _myTransform;
        /// <summary>
        /// World position at the end of the last processed frame; UpdatePosition puts the height
        /// back to this value.
        /// </summary>
        private Vector3 _savedPosition;
        private float _acceleration;
        private float _speed;
        private bool _lastFly;
        private float _flySpeed;
        private float _flyTime;
        private bool _stable;
        private int _bounceCount;
        /// <summary>
        /// Kept so RecalculateCurrentFrame can rerun OnExecute with the last step.
        /// </summary>
        private float _deltaTime;
        private ClientEntity _entity;
        private float _fixTimeOnAbnormalMovement;
        private int _lodLevel;
        private LodLevelTrackerControllerPart _lodLevelTrackerControllerPart;
        private float _maxLateralSpeed;

        /// <summary>
        /// Needs a LodLevelTrackerControllerPart and an IMaxSpeedProvider among the parents; the
        /// max speed is read only once, here.
        /// </summary>
        public void OnInit(Contexts contexts, ClientEntity entity)
        {
            _entity = entity;
            _myTransform = transform;
            _lodLevelTrackerControllerPart = GetComponentInParent<LodLevelTrackerControllerPart>();
            _maxLateralSpeed = GetComponentInParent<IMaxSpeedProvider>().MaxSpeed;
        }

        /// <summary>
        /// Re-anchors to the current position so the first frame does not treat a teleport as a
        /// ground step.
        /// </summary>
        public void OnActivate(ClientEntity entity)
        {
            _entity = entity;
            _savedPosition = _myTransform.position;
            _stable = true;
            AddPhysicRoot();
        }

        private void AddPhysicRoot()
        {
            _entity.GetOrAdd<PhysicsRootComponent>(x => x.Reset()).Add(this);
        }

        public void OnDeactivate(ClientEntity entity)
        {
            // Removes the whole physics root component from the entity, not only this part.
            if (_entity.hasPhysicsRoot)
            {
                _entity.RemovePhysicsRoot();
            }
            _entity = null;
        }

        public void OnExecute(float deltaTime)
        {
            _deltaTime = deltaTime;
            
            
            SetLodLevel(_lodLevelTrackerControllerPart.LodLevel);
            
            // No correction above LOD 1, but tracking the position means that on returning to a
            // low LOD there is no stale height difference.
            if (_lodLevel > MaxLodLevel)
            {
                _savedPosition = _myTransform.position;
                return;
            }

            if (IsAbnormalMovement())
            {
                _fixTimeOnAbnormalMovement = FixLastPositionTimeOnAbnormalMovement;
            }

            // While this timer runs, the anchor follows the transform, so the height pin in
            // UpdatePosition changes nothing.
            if (_fixTimeOnAbnormalMovement > 0)
            {
                _fixTimeOnAbnormalMovement -= deltaTime;
                _savedPosition = _myTransform.position;
            }
            
            if (!_entity.hasGrounded)
            {
                UpdateFly(deltaTime);
                return;
            }

            // The fly speed is negated so the body dips downward right after landing.
            if (_lastFly)
            {
                onLanding?.Invoke(_flyTime / 2); 
                _lastFly = false;
                _speed = -_flySpeed;
                _flySpeed = 0;
                _flyTime = 0;
            }

            UpdatePosition(deltaTime);
        }
        
        private void UpdateFly(float deltaTime)
        {
            _lastFly = true;
            
            _flySpeed += flyAcceleration * deltaTime;
            _flyTime += deltaTime;

            if (_flySpeed > speedAfterFly)
            {
                _flySpeed = speedAfterFly;
            }

            if (_flyTime > MaxFlyTime)
            {
                _flyTime = MaxFlyTime;
            }

            // Uses Unity's frame Time.deltaTime, not the parameter; at 0.02 s this closes 20% of
            // the remaining offset per frame.
            _myTransform.localPosition = Vector3.Lerp(_myTransform.localPosition, Vector3.zero, Time.deltaTime * CenterSpeedInFly);
            _savedPosition = _myTransform.position;
        }

        private void UpdatePosition(float deltaTime)
        {
            // Putting world Y back to the saved height makes the local Y equal to the parent's
            // height change, e.g. a 0.3 step up gives local y -0.3.
            var position = _myTransform.position;
            var newPosition = new Vector3(position.x, _savedPosition.y, position.z);
            _myTransform.position = newPosition;
            float y = _myTransform.localPosition.y;
            y = Mathf.Clamp(y, -maxDeltaY, maxDeltaY);

            float absY = Mathf.Abs(y);
            // absY is taken after clamping to maxDeltaY, so this only triggers when maxDeltaY is
            // above 0.75.
            if (_stable && absY > StableBorder)
            {
                _stable = false;
                _bounceCount = maxBounceCount;
            }

            bool springStopped = false;
            // Offset of at least 0.3 with speed zero or heading back toward zero; once the bounces
            // are used up, y is eased to zero and the spring stops.
            if (y >= StopSpringBorder && _speed <= 0 || y <= -StopSpringBorder && _speed >= 0)
            {
                if (_bounceCount == 0)
                {
                    y = Mathf.Lerp(y, 0, StopSpringSpeed * deltaTime);
                    _acceleration = 0;
                    _speed = 0;
                    _stable = true;
                    springStopped = true;
                }
            }

            if (!springStopped)
            {
                // Near rest with no bounces left: y moves linearly to zero at 2.5 units per
                // second.
                if (Mathf.Abs(_speed) < StopSpringBorder && absY < StopSpringBorder && _bounceCount == 0)
                {
                    _acceleration = 0;
                    _speed = 0;
                    y = Mathf.MoveTowards(y, 0, FinalStopSpeed * deltaTime);
                    _stable = true;
                }
                else
                {
                    // Example: y -0.3, speed 0, dt 0.02 gives acceleration +2, speed 0.04 and y
                    // -0.2992.
                    if (y > 0)
                    {
                        _acceleration = -(_speed > 0 ? damping : spring);
                    }
                    else if (y < 0)
                    {
                        _acceleration = _speed < 0 ? damping : spring;
                    }

                    _speed += _acceleration * deltaTime;
                    _speed = Mathf.Clamp(_speed, -maxSpeed, maxSpeed);
                    y += _speed * deltaTime;
                    y = Mathf.Clamp(y, -maxDeltaY, maxDeltaY);
                }
            }
            
            // A product of zero or less means the offset crossed or touched zero since last frame.
            if (y * _myTransform.localPosition.y <= 0 && _bounceCount > 0)
            {
                _bounceCount--;
            }
            
            // The X and Z offsets are dropped; only the vertical offset is kept.
            _myTransform.localPosition = new Vector3(0, y, 0);
            _savedPosition = _myTransform.position;
        }

        private void OnDrawGizmos()
        {
            Gizmos.color = Color.green;
            Transform myTransform = transform;
            var position = myTransform.position;
            Vector3 forvardPos = position + myTransform.forward * 6;
            Vector3 newPos = forvardPos + myTransform.up * maxDeltaY;
            Gizmos.DrawLine(position, forvardPos);
            Gizmos.DrawLine(forvardPos, newPos);
        }

        /// <summary>
        /// Only acts on a change; moving above MaxLodLevel centres the transform and clears spring
        /// and fly state.
        /// </summary>
        private void SetLodLevel(int lodLevel)
        {
            if (lodLevel == _lodLevel)
            {
                return;
            }

            _lodLevel = lodLevel;

            if (_lodLevel <= MaxLodLevel)
            {
                return;
            }

            _myTransform.localPosition = Vector3.zero;
            _speed = 0;
            _acceleration = 0;
            _stable = true;
            _lastFly = false;
            _flySpeed = 0;
        }

        public void Store(ClientEntity root, ref IPhysicsPartState state)
        {
            HighGroundCorrectorState highGroundCorrectorState = state as HighGroundCorrectorState;
            if (highGroundCorrectorState == null)
            {
                highGroundCorrectorState = new HighGroundCorrectorState();
                state = highGroundCorrectorState;
            }

            Vector3 rootPosition = root.position.value;
            highGroundCorrectorState.savedPositionOffset = rootPosition - _savedPosition;
        }

        public void Restore(ClientEntity root, IPhysicsPartState state)
        {
            if (!(state is HighGroundCorrectorState highGroundCorrectorState))
            {
                return;
            }

            Vector3 rootPosition = root.position.value;
            _savedPosition = rootPosition - highGroundCorrectorState.savedPositionOffset;
            // Runs one more full OnExecute step, so spring, fly and landing logic may advance
            // again in the same frame.
            RecalculateCurrentFrame();
        }

        private void RecalculateCurrentFrame()
        {
            OnExecute(_deltaTime);
        }
        
        private bool IsAbnormalMovement()
        {
            if (!_entity.hasVelocity)
            {
                return false;
            }
            
            // Example: max speed 5 gives a threshold of 25 × 4 = 100, i.e. a lateral speed above
            // 10.
            return _entity.velocity.value.ToLateral().sqrMagnitude > _maxLateralSpeed * _maxLateralSpeed * SqrAbnormalMoveMul;
        }
    }
}
