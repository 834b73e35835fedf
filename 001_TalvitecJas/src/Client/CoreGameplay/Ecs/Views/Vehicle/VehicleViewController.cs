/*
 * Keeps a vehicle's Unity transform and its ECS entity in step, moving the body through its
 * CharacterController and writing the result back to the entity. Initialize must run first: it
 * caches the controller, settings and bridge, links the bridge back to this controller, snaps the
 * transform to the entity's position and marks bot-owned vehicles. MoveTo handles locally driven
 * movement. For non-bots it samples points along the wheel edges that face the move and casts
 * along the move, dropping the horizontal part when a steep surface is near. SyncRemotePhysics
 * applies entity values instead, and UpdateEntityWithDataFromView copies the transform's position
 * and rotation back into the entity.
 */
using System.Collections.Generic;
using Talvitec.Jas.Client.Utils;
using Talvitec.Jas.Shared;
using Talvitec.Jas.Shared.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.Utils;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views.Vehicle
{
    [RequireComponent(typeof(VehicleSettings))]
    [RequireComponent(typeof(VehicleEcsBridge))]
    public class VehicleViewController : MonoBehaviour
    {
        /// <summary>
        /// Filled by UpdateWheelsArray in the order front-left, front-right, back-left, back-right;
        /// IsNearTheWall relies on these indices to pick the vehicle's edges.
        /// </summary>
        private readonly Transform[] _wheels = new Transform[4];
        private readonly Vector3[] _wheelGround = new Vector3[4];
        private readonly bool[] _wheelGroundFound = new bool[4];
        /// <summary>
        /// Sample points for the wall check. It is a set, so a corner shared by two edges is cast
        /// from only once, and it is cleared and reused on every check.
        /// </summary>
        private readonly HashSet<Vector3> _pointsToCheck = new HashSet<Vector3>();

        private VehicleSettings _settings;
        private VehicleEcsBridge _ecs;
        private InputComponent _input;
        private CharacterController _characterController;

        private const float FlyChangeRotationSpeed = 5;
        private const float StartOrientationTime = 2;
        private const float OrientationTime = 0.5f;
        /// <summary>
        /// Compared with the squared lateral move, so 0.01 means about 0.1 units of horizontal
        /// travel per update.
        /// </summary>
        private const float DeltaPositionBorder = 0.01f;
        /// <summary>
        /// Compared with the change of local yaw, in degrees, between two controller moves.
        /// </summary>
        private const float DeltaRotationBorder = 0.01f;

        private bool _initialized;
        /// <summary>
        /// Starts at StartOrientationTime and is set back to OrientationTime whenever the body
        /// moves or turns past the borders above.
        /// </summary>
        private float _updateOrientationTime;
        private float _lastBodyOrientationY;
        /// <summary>
        /// True when the owning server entity has a bot component; bots skip the wall check in
        /// MoveTo.
        /// </summary>
        private bool _isBot;
        private bool _isMoveForceApplied;
        private Vector3 _groundNormal;
        private float _timeInAir;

        [Header("Wheels")]
        public Transform frontLeftWheel;
        public Transform frontRightWheel;
        public Transform backLeftWheel;
        public Transform backRightWheel;

        public Quaternion BodyOrientation
        {
            get => transform.rotation;
            set => transform.rotation = value;
        }

        public void Initialize()
        {
            // Repeated calls return here, so the caches and the bridge link are set once.
            if (_initialized)
            {
                return;
            }

            _updateOrientationTime = StartOrientationTime;
            _lastBodyOrientationY = transform.localEulerAngles.y;

            _characterController = Ensure.NotNull(GetComponent<CharacterController>(), nameof(CharacterController));
            _settings = Ensure.NotNull(GetComponent<VehicleSettings>(), nameof(VehicleSettings));

            _ecs = Ensure.NotNull(GetComponent<VehicleEcsBridge>(), nameof(VehicleEcsBridge));
            // Back-link so the bridge can reach this controller.
            _ecs._controller = this;

            var ecs = _ecs.Entity;

            if (ecs.hasPosition)
            {
                // Snaps to the entity's position with the controller disabled, so colliders
                // between the prefab's origin and that position cannot stop the body.
                UpdatePositionWithoutCharacterController(ecs.position.value);
            }

            if (ecs.hasOwnerId)
            {
                CcgActorId ownerId = ecs.ownerId.Value;
                // Looks up the owner among server entities by its actor id; a missing owner leaves
                // the vehicle treated as not a bot.
                ServerEntity owner = _ecs.Contexts.server.GetEntityWithActor(ownerId);

                if (owner != null && owner.hasBot)
                {
                    _isBot = true;
                }
            }

            _initialized = true;
        }

        public void SyncRemotePhysics(bool extrapolation)
        {
            var ecs = _ecs.Entity;
            // The extrapolation flag selects the teleport path: true writes the position directly,
            // false moves through the controller so collisions apply. Rotation is copied only when
            // the entity has one.
            UpdateModelWithEcsValues(ecs, extrapolation);
        }

        public Vector3 MoveTo(Vector3 newPosition)
        {
            // Wheel references are refreshed before the wall check reads their positions.
            UpdateWheelsArray();
            Vector3 oldPosition = transform.position;

            Vector3 direction = newPosition - oldPosition;
            // Only the horizontal part of the move is tested against walls.
            direction = new Vector3(direction.x, 0, direction.z);
            if (!_isBot && IsNearTheWall(direction))
            {
                // Keeps the requested height but the old X and Z. For example, old (0,0,0) and
                // requested (1,0.2,0) with a wall ahead gives (0,0.2,0).
                newPosition = new Vector3(oldPosition.x, newPosition.y, oldPosition.z);
            }

            UpdatePositionWithCharacterController(newPosition);

            // Returns where the controller actually ended up, which can differ from the request
            // after collisions or the wall check.
            return transform.position;
        }

        private void UpdateModelWithEcsValues(ClientEntity entity, bool teleport)
        {
            // Reads position without checking hasPosition, so callers need an entity that has one.
            var newPosition = entity.position.value;

            if (teleport)
            {
                UpdatePositionWithoutCharacterController(newPosition);
            }
            else
            {
                UpdatePositionWithCharacterController(newPosition);
            }

            if (entity.hasBodyRotation)
            {
                BodyOrientation = entity.bodyRotation.value;
            }
        }

        public void Destroy()
        {
            // Removes the whole vehicle GameObject; Unity carries out the destruction after the
            // current update loop.
            Destroy(gameObject);
        }

        public void UpdateViewModel(float dt)
        {
            UpdateWheelsArray();
        }

        private void UpdateWheelsArray()
        {
            _wheels[0] = frontLeftWheel;
            _wheels[1] = frontRightWheel;
            _wheels[2] = backLeftWheel;
            _wheels[3] = backRightWheel;
        }

        /// <summary>
        /// Casts from points on the vehicle's outline along the move and returns true on the first
        /// hit whose surface is steeper than the allowed slope.
        /// </summary>
        private bool IsNearTheWall(Vector3 direction)
        {
            try
            {
                // The controller is itself a collider, so it is switched off while casting. The
                // finally block turns it back on for every exit, including the early return.
                _characterController.enabled = false;
                float distanceToWall = _settings.checkWallsDistance;
                int intermediatePoints = _settings.checkWallsIntermediatePoints;
                var rightDirection = _wheels[1].position - _wheels[0].position;
                Vector3 rightDirectionLateral = new Vector3(rightDirection.x, 0, rightDirection.z);
                Vector3 directionLateral = new Vector3(direction.x, 0, direction.z);
                // Signed angle from the right vector (front-left to front-right wheel) to the
                // move, measured about Vector3.down. Within one degree of 0, 90, ±180 or -90, a
                // single edge is sampled: wheels 1–3, 0–1, 0–2 or 2–3. Otherwise the two edges
                // bordering that quadrant are sampled; for example, 45 degrees samples 0–1 and
                // 1–3.
                float angle = Vector3.SignedAngle(rightDirectionLateral, directionLateral, Vector3.down);
                _pointsToCheck.Clear();

                if (Mathf.Abs(angle) < 1)
                {
                    AddPointsToCheck(_wheels[1].position, _wheels[3].position, intermediatePoints);
                }
                else if (Mathf.Abs(angle - 90) < 1)
                {
                    AddPointsToCheck(_wheels[0].position, _wheels[1].position, intermediatePoints);
                }
                else if ((Mathf.Abs(angle - 180) < 1) || (Mathf.Abs(angle + 180) < 1))
                {
                    AddPointsToCheck(_wheels[0].position, _wheels[2].position, intermediatePoints);
                }
                else if (Mathf.Abs(angle + 90) < 1)
                {
                    AddPointsToCheck(_wheels[2].position, _wheels[3].position, intermediatePoints);
                }
                else if (angle > 0 && angle < 90)
                {
                    AddPointsToCheck(_wheels[0].position, _wheels[1].position, intermediatePoints);
                    AddPointsToCheck(_wheels[1].position, _wheels[3].position, intermediatePoints);
                }
                else if (angle > 90 && angle < 180)
                {
                    AddPointsToCheck(_wheels[0].position, _wheels[1].position, intermediatePoints);
                    AddPointsToCheck(_wheels[0].position, _wheels[2].position, intermediatePoints);
                }
                else if (angle < 0f && angle > -90)
                {
                    AddPointsToCheck(_wheels[2].position, _wheels[3].position, intermediatePoints);
                    AddPointsToCheck(_wheels[1].position, _wheels[3].position, intermediatePoints);
                }
                else
                {
                    AddPointsToCheck(_wheels[2].position, _wheels[3].position, intermediatePoints);
                    AddPointsToCheck(_wheels[0].position, _wheels[2].position, intermediatePoints);
                }

                Vector3 normalizedDirection = direction.normalized;
                float maxSlope = _settings.maxSlope;

                foreach (var point in _pointsToCheck)
                {
                    if (GroundCheckUtils.FindGround(point,
                                                    normalizedDirection,
                                                    distanceToWall,
                                                    out Vector3 hitPoint,
                                                    out Vector3 hitNormal))
                    {
                        // A hit counts as a wall only when its surface tilts more than maxSlope
                        // degrees from up. With maxSlope 45, a 60-degree face blocks the move and
                        // a 30-degree ramp does not.
                        if (Vector3.Angle(hitNormal, Vector3.up) > maxSlope)
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
            finally
            {
                _characterController.enabled = true;
            }
        }

        private void AddPointsToCheck(Vector3 fromPoint, Vector3 toPoint, int intermediatePoints)
        {
            // Adds both ends plus intermediatePoints evenly spaced points between them. With 3,
            // the fractions are 0.25, 0.5 and 0.75; with 0, only the ends are added.
            _pointsToCheck.Add(fromPoint);
            _pointsToCheck.Add(toPoint);

            int size = intermediatePoints + 1;

            for (int i = 0; i < intermediatePoints; i++)
            {
                _pointsToCheck.Add(Vector3.Lerp(fromPoint, toPoint, (i + 1f) / size));
            }
        }

        private void UpdatePositionWithCharacterController(Vector3 newPosition)
        {
            var transform = this.transform;
            Vector3 oldPosition = transform.position;
            Vector3 moveVector = newPosition - oldPosition;

            float bodyRotationY = transform.localEulerAngles.y;
            // Yaw change since the previous controller move. It is not wrapped, so going from 359
            // to 1 degree reads as -358 and still counts as a turn.
            float rotationDelta = bodyRotationY - _lastBodyOrientationY;
            _lastBodyOrientationY = bodyRotationY;

            if (moveVector.ToLateral().sqrMagnitude > DeltaPositionBorder || Mathf.Abs(rotationDelta) > DeltaRotationBorder)
            {
                _updateOrientationTime = OrientationTime;
            }

            // Move sweeps the capsule, so the body can slide along or stop at colliders instead of
            // reaching newPosition.
            _characterController.Move(moveVector);
        }

        private void UpdatePositionWithoutCharacterController(Vector3 newPosition)
        {
            Transform trans = transform;

            // While enabled, the controller can override a direct transform write, so it is
            // disabled around the assignment.
            _characterController.enabled = false;
            trans.position = newPosition;
            _characterController.enabled = true;
        }

        public void UpdateEntityWithDataFromView()
        {
            var transform = this.transform;
            var ecs = _ecs.Entity;
            // Replace adds the component when it is absent, or overwrites its value when present.
            ecs.ReplacePosition(transform.position);
            ecs.ReplaceBodyRotation(transform.rotation);
        }
    }
}
