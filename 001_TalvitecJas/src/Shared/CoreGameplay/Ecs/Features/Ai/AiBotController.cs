/*
 * Drives one AI character by wandering between random Beacon points and by finding, aiming at and
 * firing on visible enemies. InitializeAi caches the character's view objects, EnableAi attaches
 * and tunes a NavMeshAgent, and after that UpdateAi runs each tick with the frame delta. The agent
 * only plans paths. Movement, aim point, look target and fire are written back to the entity as
 * input, and the agent is re-synced to the character's real position every frame. Countdown fields
 * set the pace of waypoint checks, pauses at waypoints, target searches and the delay before
 * firing.
 */
using System;
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Client.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Client.CoreGameplay.Ecs.Views.Vehicle;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Input;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.Movements;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Sight;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Shared.Utils;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Services.ResourcesStorageService;
using UnityEngine;
using UnityEngine.AI;
using Random = UnityEngine.Random;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai
{
    public class AiBotController : MonoBehaviour, IAiController
    {
        public ClientEntity Entity { get; private set; }
        public Contexts Contexts { get; private set; }
        public BundleSnapshot CustomData => BundleSnapshot.Empty;
        public Maybe<IResourceHolder> ResourceHolder { get; private set; }
        public bool IsEnabled => _enabled;

        /// <summary>
        /// Countdown lengths in seconds. After each new destination, arrival checks are skipped for
        /// 2 s. Enemy searches run at most once per second. Firing starts 1 s after the search that
        /// found the target.
        /// </summary>
        private const float WaypointFindTimeout = 2f;
        private const float TargetFindTimeout = 1f;
        private const float AttackTimeout = 1f;
        /// <summary>
        /// Sets how far ahead of the character the aim point is placed while it walks without a
        /// target.
        /// </summary>
        private const float AimPointForwardDistance = 100f;
        /// <summary>
        /// Fallback agent tuning, used when the character has none of the three move controllers
        /// checked in AddNavMeshAgent.
        /// </summary>
        private const float DefaultSpeed = 5f;
        private const float DefaultAcceleration = 2.5f;
        private const float DefaultTurnSpeed = 180f;
        /// <summary>
        /// Serves as both the search radius passed to the target resolver and the maximum firing
        /// range; Init squares it into _sqrSeekDistance.
        /// </summary>
        [SerializeField] private float seekDistance = 200f;
        /// <summary>
        /// Sets the arrival threshold for a waypoint and also the agent's stopping distance.
        /// </summary>
        [SerializeField] private float waypointDistance = 3f;
        /// <summary>
        /// Each destination lies exactly this far from its beacon, in a random horizontal
        /// direction.
        /// </summary>
        [SerializeField] private float waypointOffsetRadius = 20f;
        /// <summary>
        /// Sets the range for the random pause, in seconds, taken on arrival at each waypoint
        /// before the next destination is chosen.
        /// </summary>
        [SerializeField] private float minStopTime = 3f;
        [SerializeField] private float maxStopTime = 10f;

        private readonly List<ClientEntity> _targets = new List<ClientEntity>();

        /// <summary>
        /// Holds the live group of Beacon entities in the meta context, fetched once and used as
        /// the pool of destinations.
        /// </summary>
        private IGroup<MetaEntity> _points;
        private bool _enabled;
        /// <summary>
        /// Becomes true only once the entity's view has been found; UpdateAi does nothing until
        /// then.
        /// </summary>
        private bool _init;
        private GameObject _characterGameObject;
        private Transform _characterTransform;
        private NavMeshAgent _navMeshAgent;
        private CharacterController _characterController;
        /// <summary>
        /// Holds the previous beacon index, so that consecutive destinations use different beacons.
        /// </summary>
        private int _lastIndex;
        private float _findWaypointTimeout;
        private float _findTargetTimeout;
        private float _attackTimeout;
        /// <summary>
        /// Counts down only while the bot is at a waypoint, so the random pause happens on arrival.
        /// </summary>
        private float _stopTimer;
        /// <summary>
        /// Holds the transform of the current enemy, or null when there is none; UpdateTargets
        /// resets it to null on every search tick.
        /// </summary>
        private Transform _target;
        /// <summary>
        /// Compared against sqrMagnitude to avoid a square root; for example, a seekDistance of 200
        /// gives 40000.
        /// </summary>
        private float _sqrSeekDistance;

        /// <summary>
        /// If the entity has no view yet, _init stays false and EnableAi retries Init later.
        /// </summary>
        public void InitializeAi(Contexts contexts, ClientEntity entity, BundleSnapshot customData, Maybe<IResourceHolder> resourceHolder)
        {
            Contexts = contexts;
            Entity = entity;
            ResourceHolder = resourceHolder;
            Init();
        }

        private void Init()
        {
            _sqrSeekDistance = seekDistance * seekDistance;
            FillPointsOfInterest();
            if (FillObjects())
            {
                _init = true;
            }
        }

        /// <summary>
        /// Fails when the entity has no view. The view's Controller must be a MonoBehaviour,
        /// otherwise the cast throws InvalidCastException.
        /// </summary>
        private bool FillObjects()
        {
            if (!Entity.hasView) return false;
            var controller = (MonoBehaviour)Entity.view.Controller;
            _characterGameObject = controller.gameObject;
            _characterTransform = controller.transform;

            gameObject.name = $"AiBotMoveController_{_characterGameObject.name}";
            return true;
        }

        private void FillPointsOfInterest()
        {
            // Fetches the group only once, because Init can run again from EnableAi.
            if (_points != null) return;

            _points = Contexts.meta.GetGroup(MetaMatcher.Beacon);
        }

        /// <summary>
        /// Can be called repeatedly. It returns quietly while the view is still missing and only
        /// adds the agent on the first successful enable.
        /// </summary>
        public void EnableAi()
        {
            if (!_init)
            {
                Init();
                if (!_init) return;
            }

            if (_enabled) return;
            _enabled = true;
            AddNavMeshAgent();
        }

        /// <summary>
        /// Reuses an agent already on the character, or adds one. The character must also have a
        /// CharacterController, because its radius and height are read without a check.
        /// </summary>
        private void AddNavMeshAgent()
        {
            if (_navMeshAgent != null) return;

            _navMeshAgent = _characterGameObject.GetComponent<NavMeshAgent>();
            if (_navMeshAgent == null)
            {
                _navMeshAgent = _characterGameObject.AddComponent<NavMeshAgent>();
            }

            _characterController = _characterGameObject.GetComponent<CharacterController>();

            var mech = _characterGameObject.GetComponent<MechMoveController>();
            var character = _characterGameObject.GetComponent<CharacterWithStrafeMoveController>();
            var car = _characterGameObject.GetComponent<VehicleMoveBehaviour>();

            var speed = DefaultSpeed;
            var acceleration = DefaultAcceleration;
            var turnSpeed = DefaultTurnSpeed;

            // Takes the first controller found, in the order mech, then strafe character, then
            // vehicle; otherwise the defaults stay.
            if (mech != null)
            {
                speed = mech.groundSpeed.maxSpeed;
                acceleration = mech.groundSpeed.maxAcceleration;
                turnSpeed = mech.turnSpeed;
            }
            else if (character != null)
            {
                speed = character.forwardMaxSpeed;
                acceleration = character.forwardMaxAcceleration;
                turnSpeed = character.turnSpeed;
            }
            else if(car != null)
            {
                speed = car.forwardMaxSpeed;
                acceleration = car.forwardMaxAcceleration;
                turnSpeed = car.bodyTurnSpeed;
            }
            
            // The agent starts disabled and UpdateAi turns it on once the entity is grounded.
            // Because updatePosition and updateRotation are false, the agent never moves the
            // transform itself.
            _navMeshAgent.enabled = false;
            _navMeshAgent.autoTraverseOffMeshLink = true;
            _navMeshAgent.updatePosition = false;
            _navMeshAgent.updateRotation = false;
            _navMeshAgent.stoppingDistance = waypointDistance;
            _navMeshAgent.radius = _characterController.radius;
            _navMeshAgent.height = _characterController.height;
            _navMeshAgent.speed = speed;
            _navMeshAgent.acceleration = acceleration;
            _navMeshAgent.angularSpeed = turnSpeed;
        }

        public void DisableAi()
        {
            if (!_enabled) return;

            _enabled = false;
            RemoveNavMeshAgent();
        }

        private void RemoveNavMeshAgent()
        {
            if (_navMeshAgent == null) return;
            Destroy(_navMeshAgent);
        }

        /// <summary>
        /// Relies on _navMeshAgent, which only AddNavMeshAgent assigns, so EnableAi must have
        /// succeeded before this runs.
        /// </summary>
        public void UpdateAi(float time)
        {
            if (!_init) return;
            
            if (!_navMeshAgent.enabled)
            {
                if (Entity.hasGrounded)
                {
                    _navMeshAgent.enabled = true;
                }
                else
                {
                    return;
                }
            }
            
            if (CheckForNextWayPoint(time))
            {
                UpdateState(time);
            }
            else
            {
                // Waypoint logic reported a pause or no navmesh, so the bot stands still for this
                // tick.
                Entity.SetInputMoveDirection(Vector2.zero);
            }

            // Runs every tick, so the bot can keep shooting while it is paused at a waypoint.
            UpdateFire(time);
        }

        /// <summary>
        /// Each check runs only if the one before it passed. Any failure stops fire and falls back
        /// to the throttled target search.
        /// </summary>
        private void UpdateFire(float deltaTime)
        {
            var inSight = CheckLineOfSightToTarget();
            var isAlive = inSight && IsTargetAlive();
            var isInRange = isAlive && IsTargetInRange();
            if (!inSight || !isAlive || !isInRange)
            {
                UpdateTargets(deltaTime);
                Entity.SetInputFire(false);
                return;
            }

            ResolveAimPoint();

            if (_attackTimeout > 0f)
            {
                _attackTimeout -= deltaTime;
            }

            // Fire turns on only after _attackTimeout has run down while the target stayed in
            // sight, alive and in range.
            Entity.SetInputFire(_attackTimeout <= 0f);
            Entity.ReplaceAiLookTarget(_target.position);
        }

        private void UpdateTargets(float deltaTime)
        {
            // Drops the target straight away, so after a loss there can be up to 1 s with no
            // target until the next search.
            _target = null;
            if (_findTargetTimeout > 0f)
            {
                _findTargetTimeout -= deltaTime;
                return;
            }

            _findTargetTimeout = TargetFindTimeout;
            // Resetting the attack delay here means each newly found target is held for 1 s before
            // firing starts.
            _attackTimeout = AttackTimeout;

            // Gets the server entity of the bot's owner, which is the side each candidate is
            // compared against for enmity.
            var own = Contexts.server.GetEntityWithActor(Entity.ownerId.Value);
            _targets.Clear();
            AiVisibleTargetsResolver.Instance.ResolveTargets(Contexts, Entity, seekDistance, _targets);
            if (_targets.Count == 0) return;
            // Keeps the first candidate in resolver order that is an enemy and has a view; later
            // candidates are ignored.
            foreach (var target in _targets)
            {
                var targetEntity = Contexts.server.GetEntityWithEntityIdentity(target.entityIdentity.value);
                if (TeamUtils.IsEnemy(targetEntity, own) && target.hasView)
                {
                    var targetTransform = ((MonoBehaviour)target.view.Controller).transform;
                    Entity.SetAimPoint(Contexts.client, target.aimPointProvider.provider.GetAimPoint(0).position);
                    _target = targetTransform;
                    break;
                }
            }
        }

        private void ResolveAimPoint()
        {
            var targetView = _target.GetComponentInParent<IViewController>();
            if (targetView == null) return;

            var targetEntity = targetView.Entity;
            var target = targetEntity.entityIdentity.value;

            var botEntity = Entity;
            // Clears the previous aim before setting the new one, so only one aim target is ever
            // set.
            botEntity.ClearAimTargetAndPoint(Contexts.client);
            // Aims at the pivot with the least visibility when the bot's tracker sees the target;
            // otherwise it uses aim point 0, or the target's transform when that pivot is null.
            if (botEntity.hasVisibilityTracker && botEntity.visibilityTracker.IsVisible(target))
            {
                var visibility = botEntity.visibilityTracker.ResolveMinVisibilityPointFor(target);
                botEntity.SetAimTargetAndPoint(Contexts.client, target, visibility.Index, visibility.Pivot.pivot.position, AimZoneKind.Predictive);
            }
            else
            {
                var pivotTransform = targetEntity.aimPointProvider.provider.GetAimPoint(0);
                botEntity.SetAimTargetAndPoint(Contexts.client, target, 0, pivotTransform != null ? pivotTransform.position : _target.position, AimZoneKind.Predictive);
            }
        }
        
        private bool CheckLineOfSightToTarget()
        {
            // Returns false when there is no target, the target has no view controller in its
            // parents, or the bot has no visibility tracker.
            if (_target == null) return false;

            var targetViewController = _target.GetComponentInParent<IViewController>();
            if (targetViewController == null) return false;

            if (!Entity.hasVisibilityTracker) return false;

            var target = targetViewController.Entity.entityIdentity.value;
            return Entity.visibilityTracker.IsVisible(target);
        }
        
        private bool IsTargetAlive()
        {
            return AiCompanion.IsAlive(_target);
        }

        private bool IsTargetInRange()
        {
            var position = _characterTransform.position;
            var targetPosition = _target.position;
            // For example, with a seekDistance of 200, a target 150 away gives 22500 ≤ 40000, so
            // it is in range.
            return (position - targetPosition).sqrMagnitude <= _sqrSeekDistance;
        }

        private void UpdateState(float deltaTime)
        {
            if (_navMeshAgent.path.status == NavMeshPathStatus.PathInvalid) return;
            // corners[0] is the path start, so at least two corners are needed to have a next turn
            // point.
            if (_navMeshAgent.path.corners.Length < 2) return;

            var position = _characterTransform.position;
            // Because updatePosition is off, the agent is told where the character actually is so
            // that its path stays anchored there.
            _navMeshAgent.nextPosition = position;
            var desiredPosition = _navMeshAgent.path.corners[1];
            var moveDirection = desiredPosition - position;
            // A body with a Tower component, or with no target, faces where it walks. Otherwise
            // the body turns toward the target while still moving along the path.
            var rotateDirection = Entity.hasTower || _target == null
                ? moveDirection
                : _target.position - position;

            UpdateRotation(deltaTime, rotateDirection);
            var direction = GetInputDirection(moveDirection);
            Entity.SetInputMoveDirection(direction);
            // Aims straight ahead of the body; UpdateFire runs after this and replaces the aim
            // with ResolveAimPoint when a target is engaged.
            Entity.SetAimPoint(Contexts.client, position + _characterTransform.forward * AimPointForwardDistance);
            Entity.ReplaceAiLookTarget(desiredPosition);

            if (Entity.hasVelocity)
            {
                // Feeds the real velocity back to the agent so that its steering and
                // remainingDistance follow actual movement.
                _navMeshAgent.velocity = _characterController.velocity;
            }
        }

        /// <summary>
        /// Converts a world direction into local strafe and forward input. For example, a direction
        /// straight to the character's right gives local (1,0,0), which becomes (1,0). A zero
        /// direction falls back to forward (0,1).
        /// </summary>
        private Vector2 GetInputDirection(Vector3 lookDirection)
        {
            var localLookDirection = _characterTransform.InverseTransformDirection(lookDirection);
            if (localLookDirection == Vector3.zero)
            {
                localLookDirection = Vector3.forward;
            }

            return new Vector2(localLookDirection.x, localLookDirection.z).normalized;
        }

        /// <summary>
        /// Turns only the yaw, by at most angularSpeed × deltaTime; for example, 180°/s at 0.02 s
        /// gives 3.6° per tick.
        /// </summary>
        private void UpdateRotation(float deltaTime, Vector3 lookDirection)
        {
            var rotation = Quaternion.LookRotation(lookDirection.ToLateralNormalized());
            var angleY = rotation.eulerAngles.y;
            var euler = _characterTransform.eulerAngles;
            euler.y = Mathf.MoveTowardsAngle(euler.y, angleY, _navMeshAgent.angularSpeed * deltaTime);
            _characterTransform.eulerAngles = euler;
        }

        private bool CheckForNextWayPoint(float deltaTime)
        {
            // For 2 s after a new destination, the path is kept without checking arrival.
            if (_findWaypointTimeout > 0f)
            {
                _findWaypointTimeout -= deltaTime;
                return true;
            }

            // Looks for a new destination on arrival within waypointDistance, or when the path is
            // invalid.
            if (_navMeshAgent.remainingDistance < waypointDistance || _navMeshAgent.pathStatus == NavMeshPathStatus.PathInvalid)
            {
                return FindNextDestinationPoint(deltaTime);
            }

            return true;
        }

        /// <summary>
        /// Returns false while the bot is off the navmesh or pausing. The first call pauses
        /// nothing, because _stopTimer starts at 0.
        /// </summary>
        private bool FindNextDestinationPoint(float deltaTime)
        {
            if (!_navMeshAgent.isOnNavMesh) return false;

            if (_stopTimer > 0f)
            {
                _stopTimer -= deltaTime;
                return false;
            }

            var randomPoint = GetRandomPoint();
            _navMeshAgent.SetDestination(randomPoint);
            _findWaypointTimeout = WaypointFindTimeout;
            // Sets up the pause for the next arrival; for example, a value of 5.2 makes the bot
            // stand for about 5.2 s at that waypoint.
            _stopTimer = Random.Range(minStopTime, maxStopTime);
            return true;
        }

        private Vector3 GetRandomPoint()
        {
            var pointIndex = Random.Range(0, _points.count);
            // Avoids repeating the last beacon by stepping to the next index. For example, with 4
            // beacons and last index 3, a pick of 3 becomes 0.
            if (pointIndex == _lastIndex) pointIndex = (pointIndex + 1) % _points.count;

            _lastIndex = pointIndex;
            var target = _points.GetEntities()[pointIndex];
            // Normalizing puts the point on the ring of radius waypointOffsetRadius around the
            // beacon rather than inside it.
            var offset = Random.insideUnitCircle.normalized * waypointOffsetRadius;
            return target.position.value + new Vector3(offset.x, 0, offset.y);
        }

        private void OnDrawGizmos()
        {
            // Skips drawing until FillObjects has resolved the character.
            if (_characterTransform == null)
            {
                return;
            }

            Gizmos.color = Color.red;
            Gizmos.DrawLine(_navMeshAgent.pathEndPosition, _characterTransform.position);
            Gizmos.DrawCube(_navMeshAgent.pathEndPosition, new Vector3(.1f, .5f, .1f));
        }
    }
}
