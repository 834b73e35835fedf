/*
 * Behavior-tree action that steers an AI character toward a target position or hierarchy point by
 * writing a move direction into the entity's input, not by moving it directly. A NavMeshAgent on
 * the character's view object only plans: each replan syncs its position from the entity, and the
 * next path corner becomes the input direction. Between replans the last direction is held for
 * updateTargetPositionPeriod seconds. Near the target a random offset is added to the goal. A
 * stuck check forces a new offset when the entity barely moves over a random interval, and a
 * character close ahead makes the step fail.
 */
using System.Diagnostics;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiActions;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Input;
using Talvitec.Jas.Shared.Hierarchy;
using Talvitec.Jas.Shared.Utils;
using UnityEngine;
using UnityEngine.AI;
using Random = UnityEngine.Random;

////////////////////////////////////////////////////////////
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Movement
////////////////////////////////////////////////////////////
{
    [TaskCategory("JAS/Movement")]
    public class AiMove : AiEcsActionBase
    {
        private const float DefaultSpeed = 5f;
        private const float DefaultAcceleration = 2.5f;
        private const float DefaultTurnSpeed = 180f;

        /// <summary>
        /// Upper bound for the random per-agent dot-product threshold that decides whether a
        /// neighbour lies ahead.
        /// </summary>
        private const float MaxNeighbourDirectionLimit = 0.2f;
        /// <summary>
        /// Each agent picks its avoid radius between these two values.
        /// </summary>
        private const float MinAvoidDistance = 4f;
        private const float MaxAvoidDistance = 6f;
        /// <summary>
        /// Range for the random length of each stuck-check interval, in seconds.
        /// </summary>
        private const float MinStuckTime = 1.5f;
        private const float MaxStuckTime = 2.5f;
        /// <summary>
        /// The NavMeshAgent radius is the CharacterController radius scaled by this factor.
        /// </summary>
        private const float NavMeshAgentRadiusMod = 1.5f;

        private bool _initialized;
        private GameObject _aiGameObject;

        private bool _navMeshAgentInitialized;
        private NavMeshAgent _navMeshAgent;

        /// <summary>
        /// Position sampled at the start of the current stuck interval. Null means the next check
        /// starts a new interval.
        /// </summary>
        private Vector3? _lastPosition;
        private float _stuckTime;

        private IGroup<ClientEntity> _characters;
        private Stopwatch _keepDirectionTime;
        /// <summary>
        /// Direction reused between replans. Vector3.zero means stand still, which also turns off
        /// the stuck check. Null means no direction has been chosen yet.
        /// </summary>
        private Vector3? _keepDirection;

        public bool usePointAsTarget;
        public SharedVector3 targetPosition;
        public string targetPointHierarchId;
        public HierarchyNodeTag targetPointHierarchyTag;
        public SharedFloat deviationDistanceMin;
        public SharedFloat deviationDistanceMax;
        public SharedFloat deviationRefreshTime;

        /// <summary>
        /// Current offset distance and angle in degrees, plus seconds until they are re-rolled.
        /// RefreshDeviation owns these three values.
        /// </summary>
        private float _deviationDistance;
        private float _deviationAngle;
        private float _deviationRefreshTime;

        private float _neighbourDirectionLimit;
        private float _sqrAvoidDistance;
        private float _startStuckTime;
        public float waypointDistance = 3f;
        public float updateTargetPositionPeriod = 1f;
        public bool stuckCheckEnabled = true;
        public float stuckDistance = 0.2f;
        public SharedFloat deviationForwardSegment = 200f;
        private float _stopDistance;
        /// <summary>
        /// Sums frame deltas while a held direction is reused, so a replan passes the whole elapsed
        /// time to the offset timer.
        /// </summary>
        private float _accumulatedTime;

        protected override void OnInit()
        {
            base.OnInit();
            _characters = contexts.client.GetGroup(ClientMatcher.Character);
            _keepDirectionTime = Stopwatch.StartNew();

            // Rolled once per task, so each agent gets its own neighbour threshold, squared avoid
            // distance and stuck interval.
            _neighbourDirectionLimit = Random.Range(0f, MaxNeighbourDirectionLimit);
            var avoidDistance = Random.Range(MinAvoidDistance, MaxAvoidDistance);
            _sqrAvoidDistance = avoidDistance * avoidDistance;
            _startStuckTime = Random.Range(MinStuckTime, MaxStuckTime);
            // The arrival radius is 70% of waypointDistance. With the default of 3 it is 2.1
            // units, inside the agent's stopping distance of 3.
            _stopDistance = waypointDistance * 0.7f;
        }

        protected override TaskStatus OnEcsActionUpdate()
        {
            // Fails until the entity has a view, because the NavMeshAgent lives on the view's
            // GameObject.
            if (!InitAiGameObject())
            {
                return TaskStatus.Failure;
            }

            InitNavMeshAgent();

            var dt = contexts.client.systemTime.Delta;
            // When stuck, a new offset is forced so the next goal differs. If offsets are turned
            // off (refresh time zero), the character is stopped and the task fails.
            if (IsStuck(dt))
            {
                var success = RefreshDeviation(dt, force: true, out _, out _);
                if (!success)
                {
                    // Clears the move input so the character does not keep walking in the last
                    // direction after failing.
                    InputUtils.SetInputMoveDirection(entity, Vector2.zero);
                    return TaskStatus.Failure;
                }
            }

            var moveSuccess = UpdateMove(dt);
            if (moveSuccess)
            {
                return TaskStatus.Success;
            }

            InputUtils.SetInputMoveDirection(entity, Vector2.zero);
            return TaskStatus.Failure;
        }

        /// <summary>
        /// Measures displacement once per random interval. The first call stores the position, and
        /// later calls count the interval down and then compare. With stuckDistance 0.2, moving 0.1
        /// units over the interval reports stuck and clears the sample, while moving 1 unit starts
        /// a new interval from the current position.
        /// </summary>
        private bool IsStuck(float dt)
        {
            if (!stuckCheckEnabled)
            {
                return false;
            }

            if (_keepDirection.HasValue && _keepDirection == Vector3.zero)
            {
                return false;
            }

            if (!_lastPosition.HasValue)
            {
                _stuckTime = _startStuckTime;
                _lastPosition = entity.position.value;
                return false;
            }

            _stuckTime -= dt;
            if (_stuckTime > 0f)
            {
                return false;
            }

            // This is the plain distance (magnitude), so stuckDistance is in world units.
            var sqrDist = (entity.position.value - _lastPosition.Value).magnitude;
            if (sqrDist <= stuckDistance)
            {
                // Clearing both makes the next call start a fresh interval.
                _stuckTime = 0f;
                _lastPosition = null;
                return true;
            }

            _stuckTime = _startStuckTime;
            _lastPosition = entity.position.value;
            return false;
        }

        /// <summary>
        /// Returns true when input was written: a held direction, an arrival or a new path step.
        /// Returns false when the entity is not grounded, there is no usable path, or a neighbour
        /// blocks the way.
        /// </summary>
        private bool UpdateMove(float dt)
        {
            _accumulatedTime += dt;

            // While a held direction is still valid, replanning is skipped and the frame delta
            // keeps accumulating.
            if (KeepMoveDirection())
            {
                return true;
            }

            dt = _accumulatedTime;
            _accumulatedTime = 0f;

            // The agent is created disabled and is switched on only once the entity is grounded.
            // Until then the step fails.
            if (!_navMeshAgent.enabled)
            {
                if (entity.hasGrounded)
                {
                    _navMeshAgent.enabled = true;
                }
                else
                {
                    return false;
                }
            }

            var position = entity.position.value;
            // updatePosition is off, so the agent's simulated position is pushed from the ECS
            // position before each query.
            _navMeshAgent.nextPosition = position;
            var positionToMove = GetTargetPosition();
            var toTarget = positionToMove - position;
            // The squared length of toTarget decides whether an offset applies: it is added only
            // within deviationDistanceMax of the target.
            positionToMove = GetPositionToMove(positionToMove, toTarget.ToLateralNormalized(), toTarget.sqrMagnitude, dt);

            var sqrDistance = (positionToMove - position).sqrMagnitude;
            if (sqrDistance <= _stopDistance * _stopDistance)
            {
                // On arrival a zero direction is held, so the following frames keep sending zero
                // input for one period and IsStuck treats the stop as intended.
                _keepDirection = Vector3.zero;
                _keepDirectionTime.Restart();
                InputUtils.SetInputAi(entity);
                InputUtils.SetInputMoveDirection(entity, Vector2.zero);
                return true;
            }

            // SetDestination is called only while on a NavMesh. Otherwise the path check below
            // decides the outcome.
            if (_navMeshAgent.isOnNavMesh)
            {
                _navMeshAgent.SetDestination(positionToMove);
            }

            _navMeshAgent.velocity = entity.hasVelocity ? entity.velocity.value : Vector3.zero;
            // corners[0] is the agent's own position, so at least two corners are needed to get a
            // next waypoint.
            if (_navMeshAgent.path.status == NavMeshPathStatus.PathInvalid || _navMeshAgent.path.corners.Length < 2)
            {
                return false;
            }

            // This direction is not normalized, and its length feeds the neighbour dot product.
            var moveDirection = (_navMeshAgent.path.corners[1] - position);
            var hasNeighbour = HasNeighbour(moveDirection);
            if (hasNeighbour)
            {
                // A neighbour ahead aborts the step. The caller then zeroes the input and the task
                // fails.
                return false;
            }

            _keepDirection = moveDirection;
            var input = GetInputDirection(moveDirection);
            InputUtils.SetInputAi(entity);
            InputUtils.SetInputMoveDirection(entity, input);
            _keepDirectionTime.Restart();
            return true;
        }

        /// <summary>
        /// The third parameter holds a squared distance. Beyond deviationDistanceMax the goal is
        /// returned unchanged. Closer in, the lateral direction toward the target is rotated around
        /// Y by the offset angle, scaled by the offset distance and added to the goal. Angle 0 with
        /// distance 2 puts the goal 2 units past the target, and angle 180 puts it 2 units short.
        /// </summary>
        private Vector3 GetPositionToMove(Vector3 positionToMove, Vector3 direction, float sqrtDistance, float dt)
        {
            if (sqrtDistance >= deviationDistanceMax.Value * deviationDistanceMax.Value)
            {
                return positionToMove;
            }

            var success = RefreshDeviation(dt, force: false, out var deviationAngle, out var deviationDist);
            if (!success)
            {
                return positionToMove;
            }

            var devDirection = Quaternion.Euler(0, deviationAngle, 0) * direction * deviationDist;
            return positionToMove + devDirection;
        }

        /// <summary>
        /// Returns false with zero outputs when deviationRefreshTime is almost zero, which turns
        /// offsets off. Otherwise the countdown advances by dt. When forced or expired, a new angle
        /// within ±deviationForwardSegment degrees and a new distance between min and max are
        /// rolled, and the timer resets. The stored pair is returned in both cases.
        /// </summary>
        private bool RefreshDeviation(float dt, bool force, out float deviationAngle, out float deviationDistance)
        {
            if (FloatUtils.AlmostZero(deviationRefreshTime.Value))
            {
                deviationAngle = 0;
                deviationDistance = 0;
                return false;
            }

            _deviationRefreshTime -= dt;
            if (force || _deviationRefreshTime <= 0)
            {
                _deviationAngle = Random.Range(-deviationForwardSegment.Value, deviationForwardSegment.Value);
                _deviationDistance = Random.Range(deviationDistanceMin.Value, deviationDistanceMax.Value);
                _deviationRefreshTime = deviationRefreshTime.Value;
            }

            deviationAngle = _deviationAngle;
            deviationDistance = _deviationDistance;
            return true;
        }

        /// <summary>
        /// With usePointAsTarget, the hierarchy node's transform is read on each replan, so a
        /// moving point is followed.
        /// </summary>
        private Vector3 GetTargetPosition()
        {
            if (!usePointAsTarget)
            {
                return targetPosition.Value;
            }

            var locator = contexts.serviceLocator.hierarchyLocator.locator;
            var point = locator.GetNode(HierarchyId.ValueOf(targetPointHierarchId), targetPointHierarchyTag);
            return point.Transform.position;
        }

        /// <summary>
        /// Reuses the last direction until updateTargetPositionPeriod seconds pass since the last
        /// restart or the agent leaves the NavMesh. The direction is converted relative to the
        /// current sight every frame, so turning the view changes the input.
        /// </summary>
        private bool KeepMoveDirection()
        {
            if (!_keepDirection.HasValue)
            {
                return false;
            }

            if (_keepDirectionTime.Elapsed.TotalSeconds > updateTargetPositionPeriod)
            {
                return false;
            }

            if (!_navMeshAgent.isOnNavMesh)
            {
                return false;
            }

            var input = _keepDirection.Value == Vector3.zero ? Vector2.zero : GetInputDirection(_keepDirection.Value);
            InputUtils.SetInputAi(entity);
            InputUtils.SetInputMoveDirection(entity, input);
            return true;
        }

        /// <summary>
        /// Looks for any other character ahead and within the avoid radius. The threshold is at
        /// most 0.2 and is compared against an unnormalized dot product, so nearly anything in
        /// front passes it.
        /// </summary>
        private bool HasNeighbour(Vector3 moveDirection)
        {
            var position = entity.position.value;
            foreach (var neighbour in _characters)
            {
                if (neighbour == entity)
                {
                    continue;
                }

                var toNeighbour = neighbour.position.value - position;
                var inDirectionAngle = Vector3.Dot(moveDirection, toNeighbour);
                if (inDirectionAngle <= _neighbourDirectionLimit)
                {
                    continue;
                }

                var sqrMagnitude = toNeighbour.sqrMagnitude;
                if (sqrMagnitude <= _sqrAvoidDistance)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Converts a world direction into the sight transform's local space and keeps x and z as a
        /// normalized 2D input. A zero result falls back to straight ahead, and a direction to the
        /// sight's right gives (1, 0).
        /// </summary>
        private Vector2 GetInputDirection(Vector3 lookDirection)
        {
            var direction = entity.sight.transform.InverseTransformDirection(lookDirection);
            if (direction == Vector3.zero)
            {
                direction = Vector3.forward;
            }

            return new Vector2(direction.x, direction.z).normalized;
        }

        /// <summary>
        /// Caches the GameObject of the view controller, which is cast to MonoBehaviour.
        /// </summary>
        private bool InitAiGameObject()
        {
            if (_initialized)
            {
                return true;
            }

            if (!entity.hasView)
            {
                return false;
            }

            var monoViewController = (MonoBehaviour) entity.view.Controller;
            _aiGameObject = monoViewController.gameObject;
            _initialized = true;
            return true;
        }

        private void InitNavMeshAgent()
        {
            if (_navMeshAgentInitialized)
            {
                return;
            }

            // Reuses an agent already on the view object, or adds one.
            var navMeshAgent = _aiGameObject.GetComponent<NavMeshAgent>();
            if (navMeshAgent == null)
            {
                navMeshAgent = _aiGameObject.AddComponent<NavMeshAgent>();
            }

            var characterController = _aiGameObject.GetComponent<CharacterController>();
            var dataProvider = _aiGameObject.GetComponent<IAiMoveDataProvider>();
            var speed = DefaultSpeed;
            var acceleration = DefaultAcceleration;
            var turnSpeed = DefaultTurnSpeed;
            if (dataProvider != null)
            {
                speed = dataProvider.AiMoveSpeed;
                acceleration = dataProvider.AiMoveAcceleration;
                turnSpeed = dataProvider.AiTurnSpeed;
            }

            // The agent stays disabled until the entity is grounded (see UpdateMove). Position,
            // rotation and up-axis updates are off, so the agent only plans and never moves the
            // transform.
            navMeshAgent.enabled = false;
            navMeshAgent.autoTraverseOffMeshLink = true;
            navMeshAgent.updatePosition = false;
            navMeshAgent.updateRotation = false;
            navMeshAgent.updateUpAxis = false;
            navMeshAgent.stoppingDistance = waypointDistance;
            // Reads the CharacterController on the same object. The height is at least the radius.
            navMeshAgent.radius = characterController.radius * NavMeshAgentRadiusMod;
            navMeshAgent.height = Mathf.Max(characterController.height, characterController.radius);
            navMeshAgent.speed = speed;
            navMeshAgent.acceleration = acceleration;
            navMeshAgent.angularSpeed = turnSpeed;

            _navMeshAgent = navMeshAgent;
            _navMeshAgentInitialized = true;
        }
    }
}
