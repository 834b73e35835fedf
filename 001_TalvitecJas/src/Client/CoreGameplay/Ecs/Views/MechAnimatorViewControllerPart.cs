/*
 * Drives a mech's Animator and leg IK once per process tick from the entity's velocity, turn rate,
 * grounded and dead state. EmbedToEntity registers this object as the handler of a newly created
 * process, turns off automatic Animator updates, subscribes to every leg's step events and
 * registers the legs in a PhysicsRootComponent. Each Handle call derives normalized forward and
 * strafe speeds in local space, smooths them into animator values, computes turn state, writes
 * animator parameters, manages the Stop trigger, steps the Animator by deltaTime and then runs
 * each leg's IK. Leg step events are forwarded to the serialized handler lists. DetachFromEntity
 * undoes all of this and nulls the entity, which turns Handle into a no-op.
 */
using System;
using Talvitec.Jas.Client.CoreGameplay.LegsIK;
using Talvitec.Jas.Shared;
using Talvitec.Jas.Shared.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Interpolation;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.Utils;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;
using Entity = Entitas.Entity;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views
{
    /// <summary>
    /// Handle's order matters: speeds are computed before rotation and stop logic read them,
    /// parameters are set before the Animator is stepped, and the previous-tick fields are
    /// overwritten only at the very end.
    /// </summary>
    public class MechAnimatorViewControllerPart : MonoBehaviour, IViewControllerPart, IProcessHandler
    {
        public Animator animator;
        public bool enableStrafe;
        public bool calcAbsSpeed;
        public bool enableMovingInfo;
        public float maxStrafeSpeed;
        [Range(0, 1f)]
        public float minAnimationSpeed;
        [Range(0, 1f)]
        public float minAnimationStrafeSpeed;

        /// <summary>
        /// Each entry is cast to IHybridLegIKStepEventHandler when a step fires, so every entry
        /// must implement that interface or the cast throws.
        /// </summary>
        [SerializeField]
        private MonoBehaviour[] stepOnEventHandlers;

        [SerializeField]
        private MonoBehaviour[] stepOffEventHandlers;

        /// <summary>
        /// These legs get step subscriptions and are added to the physics root in EmbedToEntity,
        /// and are updated in order each tick by UpdateIK.
        /// </summary>
        public HybridLegIK[] hybridLegIks;
        
        private static readonly Symbol ProcessName = Symbol.ValueOf("Process.MechAnimatorViewControllerPart");
        private static readonly ILog Log = LogManager.CreateLog<MechAnimatorViewControllerPart>();

        private Contexts _contexts;
        private ClientContext _clientContext;
        private ClientEntity _entity;
        private CcgEntityId _entityId;
        private ClientEntity _executeEntity;
        private ClientInterpolationManager _clientInterpolationManager;

        /// <summary>
        /// Normalized speeds: local forward velocity over _maxLateralSpeed, and local sideways
        /// velocity over maxStrafeSpeed. The _animator* fields are smoothed copies of these that
        /// are fed to the Animator.
        /// </summary>
        private float _forwardSpeed;
        private float _animatorForwardSpeed;
        private float _animatorStrafeSpeed;
        private float _lastForwardSpeed;
        private float _lastStrafeSpeed;
        private float _speedMul;
        /// <summary>
        /// Read from IMaxSpeedProvider at embed time; while it is zero or negative Handle skips all
        /// updates.
        /// </summary>
        private float _maxLateralSpeed;
        private float _strafeSpeed;
        private float _turn;

        private Transform _myTransform;
        private float _lastYAngle;
        /// <summary>
        /// Counts down only while the mech stands still; when it reaches zero and checks remain, a
        /// stand-still recheck of the Stop trigger runs.
        /// </summary>
        private float _stopCheckTime;
        /// <summary>
        /// Remaining periodic stop rechecks; movement raises it to at least 1, abnormal movement to
        /// 2, and each qualifying recheck decrements it.
        /// </summary>
        private int _checkCount;
        private IDeltaTurnAngle _deltaTurnAngle;
        private bool _lastGrounded;
        private Vector3 _storedRootPosition;
        private float _moving;

        private static readonly int Ground = Animator.StringToHash("Ground");
        private static readonly int Dead = Animator.StringToHash("Dead");
        private static readonly int ForwardSpeed = Animator.StringToHash("ForwardSpeed");
        private static readonly int StrafeSpeed = Animator.StringToHash("StrafeSpeed");
        private static readonly int AbsSpeed = Animator.StringToHash("AbsSpeed");
        private static readonly int SpeedMul = Animator.StringToHash("SpeedMul");
        private static readonly int Turn = Animator.StringToHash("Turn");
        private static readonly int TurnLeft = Animator.StringToHash("TurnLeft");
        private static readonly int TurnRight = Animator.StringToHash("TurnRight");
        private static readonly int Stop = Animator.StringToHash("Stop");
        private static readonly int Moving = Animator.StringToHash("Moving");

        private const float TurnAngle = 90;
        private const float MinTurnAngleBorder = 60f;
        private const float ForwardSpeedForTurnBorder = 0.5f;
        /// <summary>
        /// Also reused as the dead zone for speed values in the smoothing and moving-info code.
        /// </summary>
        private const float DeltaTurnAngleBorder = 0.001f;
        private const float StopCheckTime = 3f;
        private const float StopCheckTimeAfterAbnormalMovement = 1f;
        private const float ForwardAnimationSpeedChange = 4f;
        private const int CheckCountAfterMoving = 1;
        private const int CheckCountAfterAbnormalMovement = 2;
        private const float SqrAbnormalMoveMul = 4f;
        private const float DefaultForwardSpeedMul = 1f;

        /// <summary>
        /// Forward speed in world units above which SpeedMul exceeds 1, for example 7.5 gives 1.5.
        /// </summary>
        public float originalSpeed = 5f;
        /// <summary>
        /// Degrees per second that _turn moves toward ±90 or 0; at 200 and a 0.02 s tick that is 4
        /// per tick, so reaching the 60 border from 0 takes 15 ticks.
        /// </summary>
        public float turnProgressSpeed = 200;

        public void EmbedToEntity(Contexts contexts, ClientEntity entity)
        {
            _contexts = contexts;
            _clientContext = contexts.client;
            // The process entity calls Handle every tick; it is removed in DetachFromEntity.
            _executeEntity = _clientContext.CreateProcess<ClientEntity>(ProcessName, this);
            _entity = entity;
            _entityId = _entity.entityIdentity.value;
            _clientInterpolationManager = contexts.serviceLocator.interpolationManager.value;
            _deltaTurnAngle = GetComponent<IDeltaTurnAngle>();

            _forwardSpeed = 0f;

            // With the component disabled Unity no longer advances it automatically, and Handle
            // steps it manually through animator.Update(deltaTime) after the parameters are set.
            animator.enabled = false;

            _myTransform = transform;
            _lastYAngle = _myTransform.eulerAngles.y;
            _checkCount = CheckCountAfterMoving;

            // When the tracker is missing only an error is logged, and Handle then uses LOD level
            // 0.
            _lodLevelTrackerControllerPart = GetComponentInParent<LodLevelTrackerControllerPart>();
            if (_lodLevelTrackerControllerPart == null)
                Log.Write(LogLevel.Error, $"Cannot find LodLevelTrackerControllerPart for {gameObject.name}");

            foreach (var leg in hybridLegIks)
            {
                leg.stepOnGround += StepOnGround;
                leg.stepOffGround += StepOffGround;
            }

            AddPhysicRoot(contexts);
            _maxLateralSpeed = GetComponent<IMaxSpeedProvider>().MaxSpeed;
        }

        /// <summary>
        /// Combined speed is the sum of the normalized magnitudes clamped to 0..1, so 0.7 forward
        /// plus 0.6 strafe reports 1.
        /// </summary>
        private void StepOnGround(GameObject go, Vector3 position)
        {
            var absSpeed = Mathf.Clamp01(Mathf.Abs(_forwardSpeed) + Mathf.Abs(_strafeSpeed));
            
            foreach (var monoBehaviour in stepOnEventHandlers)
                ((IHybridLegIKStepEventHandler) monoBehaviour).StepOnHandle(_contexts, _entity, position, go, absSpeed);
        }

        private void StepOffGround(GameObject go, Vector3 position)
        {
            var absSpeed = Mathf.Clamp01(Mathf.Abs(_forwardSpeed) + Mathf.Abs(_strafeSpeed));
            
            foreach (var monoBehaviour in stepOffEventHandlers)
                ((IHybridLegIKStepEventHandler) monoBehaviour).StepOffHandle(_contexts, _entity, position, go, absSpeed);
        }

        /// <summary>
        /// Reuses an existing PhysicsRootComponent or adds one reset by Reset(), then initializes
        /// each leg with the animator before adding it.
        /// </summary>
        private void AddPhysicRoot(Contexts contexts)
        {
            var physicsRootComponent = _entity.GetOrAdd<PhysicsRootComponent>(x => x.Reset());

            foreach (var leg in hybridLegIks)
            {
                leg.Init(animator, contexts);
                physicsRootComponent.Add(leg);
            }
        }

        /// <summary>
        /// Unsubscribes the same handlers added in EmbedToEntity. Setting _entity to null makes
        /// later Handle calls return early.
        /// </summary>
        public void DetachFromEntity(ClientEntity entity)
        {
            foreach (var leg in hybridLegIks)
            {
                leg.stepOnGround -= StepOnGround;
                leg.stepOffGround -= StepOffGround;
            }

            _executeEntity.RemoveProcess();
            if (_entity.hasPhysicsRoot)
            {
                _entity.RemovePhysicsRoot();
            }

            _entity = null;
        }
        
        private void UpdateForwardSpeed(float deltaTime, out float forwardSpeedMul)
        {
            if (_entity.isLocalControl)
            {
                UpdateLocalForwardSpeed(out forwardSpeedMul);
            }
            else
            {
                UpdateRemoteForwardSpeed(deltaTime, out forwardSpeedMul);
            }
        }

        /// <summary>
        /// For a non-local entity the speed is derived only when the interpolation manager's TryGet
        /// succeeds for this entity with 224 and a velocity exists; otherwise, and for zero
        /// velocity or non-positive deltaTime, speed is 0 and the multiplier is 1.
        /// </summary>
        private void UpdateRemoteForwardSpeed(float deltaTime, out float forwardSpeedMul)
        {
            Vector3 velocity;
            if (_clientInterpolationManager.TryGet(_entityId, 224, out _) && _entity.hasVelocity)
            {
                velocity = _entity.velocity.value;
            }
            else
            {
                _forwardSpeed = 0f;
                forwardSpeedMul = DefaultForwardSpeedMul;
                return;
            }

            if (velocity.sqrMagnitude <= 0f)
            {
                _forwardSpeed = 0f;
                forwardSpeedMul = DefaultForwardSpeedMul;
                return;
            }

            if (deltaTime <= 0f)
            {
                _forwardSpeed = 0f;
                forwardSpeedMul = DefaultForwardSpeedMul;
                return;
            }

            var localVelocity = _myTransform.InverseTransformVectorWithLength(velocity);
            var forwardAbs = Mathf.Abs(localVelocity.z);
            if (forwardAbs > 0f)
            {
                // Example: local z of 7.5 with _maxLateralSpeed 10 gives 0.75, and since 7.5
                // exceeds originalSpeed 5 the multiplier is 1.5; local z of 3 gives a multiplier
                // of 1.
                _forwardSpeed = localVelocity.z / _maxLateralSpeed;
                forwardSpeedMul = forwardAbs > originalSpeed ? forwardAbs / originalSpeed : DefaultForwardSpeedMul;
            }
            else
            {
                _forwardSpeed = 0f;
                forwardSpeedMul = DefaultForwardSpeedMul;
            }
        }

        /// <summary>
        /// Same formula as the remote path, but it needs only a velocity component, with no
        /// interpolation or deltaTime check.
        /// </summary>
        private void UpdateLocalForwardSpeed(out float forwardSpeedMul)
        {
            if (!_entity.hasVelocity)
            {
                _forwardSpeed = 0f;
                forwardSpeedMul = DefaultForwardSpeedMul;
                return;
            }
            var localVelocity = _myTransform.InverseTransformVectorWithLength(_entity.velocity.value);
            var forwardAbs = Mathf.Abs(localVelocity.z);
            if (forwardAbs > 0f)
            {
                _forwardSpeed = localVelocity.z / _maxLateralSpeed;
                forwardSpeedMul = forwardAbs > originalSpeed ? forwardAbs / originalSpeed : DefaultForwardSpeedMul;
            }
            else
            {
                _forwardSpeed = 0f;
                forwardSpeedMul = DefaultForwardSpeedMul;
            }

        }

        private void UpdateStrafeSpeed(float deltaTime)
        {
            if (_entity.isLocalControl)
            {
                UpdateLocalStrafeSpeed();
            }
            else
            {
                UpdateRemoteStrafeSpeed(deltaTime);
            }
        }

        /// <summary>
        /// Mirrors UpdateRemoteForwardSpeed but uses local x against maxStrafeSpeed and yields no
        /// multiplier. When enableStrafe is false neither strafe method runs, so _strafeSpeed stays
        /// 0.
        /// </summary>
        private void UpdateRemoteStrafeSpeed(float deltaTime)
        {
            Vector3 velocity;
            if (_clientInterpolationManager.TryGet(_entityId, 224, out _) && _entity.hasVelocity)
            {
                velocity = _entity.velocity.value;
            }
            else
            {
                _strafeSpeed = 0f;
                return;
            }

            if (velocity.sqrMagnitude <= 0f)
            {
                _strafeSpeed = 0f;
                return;
            }

            if (deltaTime <= 0f)
            {
                _strafeSpeed = 0f;
                return;
            }

            var localVelocity = _myTransform.InverseTransformVectorWithLength(velocity);
            var strafeAbs = Mathf.Abs(localVelocity.x);
            if (strafeAbs <= 0f)
            {
                _strafeSpeed = 0f;
                return;
            }

            _strafeSpeed = localVelocity.x / maxStrafeSpeed;
        }

        private void UpdateLocalStrafeSpeed()
        {
            if (!_entity.hasVelocity)
            {
                _strafeSpeed = 0f;
                return;
            }
            var localVelocity = _myTransform.InverseTransformVectorWithLength(_entity.velocity.value);
            var strafeAbs = Mathf.Abs(localVelocity.x);
            if (strafeAbs <= 0f)
            {
                _strafeSpeed = 0f;
                return;
            }

            _strafeSpeed = localVelocity.x / maxStrafeSpeed;
        }

        private void UpdateRotation(float deltaTime, out bool turnRight, out bool turnLeft)
        {
            turnLeft = false;
            turnRight = false;

            if (deltaTime <= 0f)
            {
                return;
            }

            // Uses the IDeltaTurnAngle component when present and the entity has velocity;
            // otherwise the yaw change since the last call, passed through ClampAngle180.
            var deltaAngle = _entity.hasVelocity && _deltaTurnAngle != null
                ? _deltaTurnAngle.GetDeltaTurnAngle()
                : (_myTransform.eulerAngles.y - _lastYAngle).ClampAngle180();

            var eulerAngles = _myTransform.eulerAngles;
            // Updated on every tick with positive deltaTime, even when the component path is used,
            // so a switch to the fallback never compares against an old angle.
            _lastYAngle = eulerAngles.y;

            var forwardAbs = Mathf.Abs(_forwardSpeed);
            var strafeAbs = Mathf.Abs(_strafeSpeed);

            if (deltaAngle > DeltaTurnAngleBorder)
            {
                _turn = Mathf.MoveTowards(_turn, TurnAngle, turnProgressSpeed * deltaTime);
                if (_turn >= MinTurnAngleBorder)
                {
                    // The TurnRight flag is only raised once _turn passes 60 and both normalized
                    // speeds are under 0.5, meaning a near-stationary turn.
                    turnRight = forwardAbs < ForwardSpeedForTurnBorder && strafeAbs < ForwardSpeedForTurnBorder;
                }
            }
            else if (deltaAngle < -DeltaTurnAngleBorder)
            {
                _turn = Mathf.MoveTowards(_turn, -TurnAngle, turnProgressSpeed * deltaTime);
                if (_turn <= -MinTurnAngleBorder)
                {
                    turnLeft = forwardAbs < ForwardSpeedForTurnBorder && strafeAbs < ForwardSpeedForTurnBorder;
                }
            }
            else
            {
                _turn = Mathf.MoveTowards(_turn, 0f, turnProgressSpeed * deltaTime);
            }

            // Applied on top of the branch above: while moving, a turning tick adds one step and
            // this removes one, so _turn cannot grow, and a non-turning tick decays it by two
            // steps.
            if (forwardAbs >= ForwardSpeedForTurnBorder || strafeAbs >= ForwardSpeedForTurnBorder)
            {
                _turn = Mathf.MoveTowards(_turn, 0f, turnProgressSpeed * deltaTime);
            }
        }

        /// <summary>
        /// The thresholds use the smoothed animator speeds; _moving moves toward 1 or 0 by
        /// deltaTime, so a full transition takes one second.
        /// </summary>
        private void UpdateMovingInfo(float deltaTime)
        {
            var isMoving = Mathf.Abs(_animatorForwardSpeed) > DeltaTurnAngleBorder ||
                           Mathf.Abs(_animatorStrafeSpeed) > DeltaTurnAngleBorder
                ? 1f
                : 0f;
            _moving = Mathf.MoveTowards(_moving, isMoving, deltaTime);
        }

        private LodLevelTrackerControllerPart _lodLevelTrackerControllerPart;
        /// <summary>
        /// Always returns Continue, so the process keeps running; it exits early with no entity or
        /// no positive maximum speed.
        /// </summary>
        public ProcessState Handle(Contexts contexts, Entitas.IEntity process, float deltaTime)
        {
            if (_entity == null)
                return ProcessState.Continue;

            if (_maxLateralSpeed <= 0f)
                return ProcessState.Continue;

            var lodLevel = _lodLevelTrackerControllerPart != null ? _lodLevelTrackerControllerPart.LodLevel : 0;

            UpdateForwardSpeed(deltaTime, out var forwardSpeedMul);
            UpdateAnimationSpeed(deltaTime);
            if (enableStrafe)
            {
                UpdateStrafeSpeed(deltaTime);
                UpdateAnimationStrafeSpeed(deltaTime);
            }

            if (enableMovingInfo)
                UpdateMovingInfo(deltaTime);

            UpdateRotation(deltaTime, out var turnRight, out var turnLeft);

            var grounded = _entity.hasGrounded;
            SetAnimatorParams(grounded, forwardSpeedMul, turnLeft, turnRight);

            UpdateStopAnimation(deltaTime, grounded);

            UpdateAnimator(deltaTime);

            // Unlike the step events this sum is not clamped, so 0.7 plus 0.6 reaches the legs as
            // 1.3.
            var absSpeed = Mathf.Abs(_forwardSpeed) + Mathf.Abs(_strafeSpeed);
            UpdateIK(deltaTime, lodLevel, grounded, absSpeed);

            _entity.SaveRootInternalStates();

            _lastGrounded = grounded;
            _lastForwardSpeed = _forwardSpeed;
            _lastStrafeSpeed = _strafeSpeed;
            return ProcessState.Continue;
        }

        /// <summary>
        /// Per leg, rotations are restored before the leg and IK updates and saved afterwards; the
        /// second UpdateLeg argument is true when the entity is not grounded.
        /// </summary>
        private void UpdateIK(float deltaTime, int lodLevel, bool grounded, float allSpeed)
        {
            foreach (var leg in hybridLegIks)
            {
                leg.SetLodLevel(lodLevel);
                leg.RestoreRotations();
                leg.UpdateLeg(deltaTime, !grounded, allSpeed);
                leg.UpdateIK(deltaTime);
                leg.SaveRotations();
            }
        }

        private void UpdateAnimator(float deltaTime)
        {
            animator.Update(deltaTime);
        }

        private void SetAnimatorParams(bool grounded, float forwardSpeedMul, bool turnLeft, bool turnRight)
        {
            animator.SetBool(Ground, grounded);
            // Dead is set only once the dead component exists and its time has reached zero or
            // below.
            animator.SetBool(Dead, _entity.hasDead && _entity.dead.time <= 0);
            animator.SetFloat(ForwardSpeed, _animatorForwardSpeed);
            if (enableStrafe)
            {
                animator.SetFloat(StrafeSpeed, _animatorStrafeSpeed);

                if (calcAbsSpeed)
                {
                    // Euclidean length of the smoothed speeds, so 0.6 forward and 0.8 strafe give
                    // 1.0.
                    var absSpeed = Mathf.Sqrt(_animatorForwardSpeed * _animatorForwardSpeed + _animatorStrafeSpeed * _animatorStrafeSpeed);
                    animator.SetFloat(AbsSpeed, absSpeed);
                }
                    
            }
                

            if (enableMovingInfo)
                animator.SetFloat(Moving, _moving);

            animator.SetFloat(SpeedMul, forwardSpeedMul);
            animator.SetFloat(Turn, _turn);
            animator.SetBool(TurnLeft, turnLeft);
            animator.SetBool(TurnRight, turnRight);
        }

        /// <summary>
        /// The Stop trigger fires on a grounded stand-still in two consecutive ticks, either right
        /// after motion ends or when the timer expires with checks left, and only if some leg
        /// reports outOfCheck.
        /// </summary>
        private void UpdateStopAnimation(float deltaTime, bool grounded)
        {
            var forwardAbs = Mathf.Abs(_forwardSpeed);
            var strafeAbs = Mathf.Abs(_strafeSpeed);
            var lastForwardAbs = Mathf.Abs(_lastForwardSpeed);
            var lastStrafeAbs = Mathf.Abs(_lastStrafeSpeed);

            if (IsAbnormalMovement())
            {
                // Abnormal movement shortens the next recheck to 1 second and allows two rechecks.
                _checkCount = CheckCountAfterAbnormalMovement;
                _stopCheckTime = StopCheckTimeAfterAbnormalMovement;
            }

            if (forwardAbs > 0f || strafeAbs > 0f)
            {
                _checkCount = Mathf.Max(_checkCount, CheckCountAfterMoving);
            }
            else
            {
                // The timer counts down before the condition below is tested, so it can expire
                // during this tick.
                _stopCheckTime -= deltaTime;
            }

            if (_lastGrounded && grounded && forwardAbs <= 0f && strafeAbs <= 0f &&
                (lastForwardAbs > 0f || lastStrafeAbs > 0f ||
                 (_stopCheckTime <= 0f && _checkCount > 0)))
            {
                _stopCheckTime = StopCheckTime;

                // Inside this branch forwardAbs is 0, so the count drops only when the last
                // forward speed was 0.2 or less. Example: stopping from 0.8 resets the timer to 3
                // without decrementing; 3 s later a recheck drops the count from 1 to 0, and
                // rechecks stop until movement raises it again.
                if (!(lastForwardAbs > 0.2f) && forwardAbs <= lastForwardAbs)
                {
                    _checkCount--;
                }

                var outOfChecks = false;
                // The loop does not stop at the first flagged leg, so every flag is cleared and
                // one trigger covers them all.
                foreach (var leg in hybridLegIks)
                {
                    if (!leg.outOfCheck)
                        continue;

                    outOfChecks = true;
                    leg.outOfCheck = false;
                }

                if (outOfChecks)
                {
                    animator.SetTrigger(Stop);
                }
            }
        }

        private bool IsAbnormalMovement()
        {
            if (!_entity.hasVelocity)
                return false;

            // Compares squared lateral speed against four times the squared maximum, so it is
            // abnormal above twice the maximum, for example above 20 when the maximum is 10.
            return _entity.velocity.value.ToLateral().sqrMagnitude > _maxLateralSpeed * _maxLateralSpeed * SqrAbnormalMoveMul;
        }

        private void UpdateAnimationSpeed(float deltaTime)
        {
            var forwardSpeed = _forwardSpeed;
            // A minimum speed lifts small but non-dead-zone values: with 0.3, an input of 0.1
            // becomes 0.3, −0.1 becomes −0.3, and 0.0005 becomes 0.
            if (minAnimationSpeed > 0f)
                forwardSpeed = _forwardSpeed > DeltaTurnAngleBorder
                    ? Mathf.Max(_forwardSpeed, minAnimationSpeed)
                    : _forwardSpeed < -DeltaTurnAngleBorder
                        ? Mathf.Min(_forwardSpeed, -minAnimationSpeed)
                        : 0f;
            // Moves at most 4 units per second, so from 0 to 1 takes 0.25 s, or 0.08 per 0.02 s
            // tick.
            _animatorForwardSpeed =
                Mathf.MoveTowards(_animatorForwardSpeed, forwardSpeed, deltaTime * ForwardAnimationSpeedChange);
        }

        private void UpdateAnimationStrafeSpeed(float deltaTime)
        {
            var strafeSpeed = _strafeSpeed;
            // Same floor and dead zone as forward speed, but with minAnimationStrafeSpeed.
            if (minAnimationStrafeSpeed > 0f)
                strafeSpeed = _strafeSpeed > DeltaTurnAngleBorder
                    ? Mathf.Max(_strafeSpeed, minAnimationStrafeSpeed)
                    : _strafeSpeed < -DeltaTurnAngleBorder
                        ? Mathf.Min(_strafeSpeed, -minAnimationStrafeSpeed)
                        : 0f;
            _animatorStrafeSpeed =
                Mathf.MoveTowards(_animatorStrafeSpeed, strafeSpeed, deltaTime * ForwardAnimationSpeedChange);
        }

        /// <summary>
        /// Forwards the flag to every leg.
        /// </summary>
        public void SetForceDisableSnap(bool value)
        {
            foreach (var leg in hybridLegIks)
                leg.SetForceDisableSnap(value);
        }
    }
}
