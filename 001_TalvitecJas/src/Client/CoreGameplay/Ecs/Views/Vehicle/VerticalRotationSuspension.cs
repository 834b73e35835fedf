/*
 * Swings a body about its hinge axis so that a target point on it follows the ground.
 * CustomBeforeUpdate schedules two downward rays: one under the live target along the target's up,
 * and one under the target's rest position in root space. CustomUpdate takes the first completed
 * ray that hits. While ground was seen within the last three reads, the body turns toward a look
 * rotation aimed at the ground point; otherwise it keeps rotating about the hinge axis at up to
 * speedDown. Each update ends with the RotationLimitHinge applying its limits. Store and Restore
 * carry ground, body and target positions relative to the root entity, and the next look step uses
 * the restored values once.
 */
using Talvitec.Jas.Client.CoreGameplay.LegsIK;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.Logging;
using RootMotion.FinalIK;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views.Vehicle
{
    public class VerticalRotationSuspension : BaseCorrector, IPhysicsPart, IOnGroundSimpleData
    {
        private static readonly ILog Log = LogManager.CreateLog<VerticalRotationSuspension>();

        [SerializeField] private float groundCheckDistance = 1.0f;
        [SerializeField] private Transform body;
        [SerializeField] private Transform target;
        [SerializeField] private Transform root;
        [SerializeField] private Vector3 offsetAngle;
        [SerializeField] private float speedUp = 90.0f;
        [SerializeField] private float accelerationUp = 180.0f;
        [SerializeField] private float speedDown = 45.0f;
        [SerializeField] private float accelerationDown = 180.0f;
        [SerializeField] private float offset;
        [SerializeField] private bool isBack;

        public override int Priority => 10;

        public bool OnGround { get; private set; }

        private Transform _root;
        private Vector3 _targetOffset;
        private int _groundFoundFrameCount;
        private const int GroundFoundFrameCount = 3;
        /// <summary>
        /// Grounded while the ground point lies at most 0.33 below the offset target. For example,
        /// a difference of -0.2 counts as grounded and -0.4 does not.
        /// </summary>
        private const float OnGroundBorder = -0.33f;

        private Vector3 _groundPoint;
        private Vector3 _groundNormal;
        private Vector3 _axis;
        private float _speed;
        private bool _lastDownDirection;

        private Quaternion _offsetRotation;
        private Quaternion _diffRotation;
        private RotationLimitHinge _rotationLimitHinge;

        /// <summary>
        /// Set by Restore and used instead of the live body and target positions on the next look
        /// step.
        /// </summary>
        private Vector3 _myPosition;
        private Vector3 _myTargetPosition;

        class VerticalVehicleSuspensionState : IPhysicsPartState
        {
            public Vector3 groundPointOffset;
            public Vector3 positionOffset;
            public Vector3 targetOffset;
        }

        /// <summary>
        /// Cleared only in UpdateLookAtTarget, so it stays set through updates that take the
        /// move-down path.
        /// </summary>
        private bool _restored;
        private HitScansService _hitScansService;

        /// <summary>
        /// Index 0 is the ray under the live target and index 1 the ray under its rest position;
        /// CheckGround reads them in that order.
        /// </summary>
        private readonly HitScanHandle[] _hitScanHandles = new HitScanHandle[2];

        [ContextMenu("Look at Target")]
        private void LookAtTarget()
        {
            var transform = body;
            transform.LookAt(target.position);
            transform.rotation *= Quaternion.Euler(offsetAngle);
        }

        public override void Init(Contexts contexts, HitScansService hitScansService)
        {
            _hitScansService = hitScansService;
            _root = root != null ? root : body;

            // With the two equal, the body-to-target direction used by the look rotations would be
            // zero.
            if (target == body)
            {
                Log.Error($"Target and body are equal in {gameObject.name}");
            }

            // Target's rest position in root space, fixed at Init and used to place the second
            // ray.
            _targetOffset = _root.InverseTransformPoint(target.position);
            _offsetRotation = Quaternion.Euler(offsetAngle);
            // Init expects a RotationLimitHinge on the body; its axis drives the free-fall
            // rotation.
            _rotationLimitHinge = body.GetComponent<RotationLimitHinge>();
            _axis = _rotationLimitHinge.axis;
            CalcDiffRotation();
        }

        /// <summary>
        /// Stores the rotation between a look rotation from body to target (with root up) and the
        /// body's actual rotation. Later look rotations built the same way then keep the body's
        /// starting orientation relative to that line.
        /// </summary>
        private void CalcDiffRotation()
        {
            var targetMatrix = Quaternion.LookRotation(target.position - body.position, _root.up);
            var current = body.rotation;
            _diffRotation = Quaternion.Inverse(targetMatrix) * current;
        }

        public override void CustomBeforeUpdate(float deltaTime)
        {
            RequestCheckGround();
        }

        private void RequestCheckGround()
        {
            Vector3 myPosition = target.position;

            Vector3 up = target.up;
            Vector3 down = -up;
            Vector3 halfUp = up * groundCheckDistance * 0.5f;
            _hitScanHandles[0] =
                    _hitScansService.ScheduleRaycast(myPosition + halfUp, down, groundCheckDistance, 1);

            up = _root.up;
            down = -up;
            // Second origin: the target's rest position mapped through the root's current pose,
            // raised by half the check distance. It can still find ground when the live target has
            // swung away.
            halfUp = _root.TransformPoint(_targetOffset) + up * groundCheckDistance * 0.5f;
            _hitScanHandles[1] =
                    _hitScansService.ScheduleRaycast(halfUp, down, groundCheckDistance,
                                                     1);
        }

        public override void CustomUpdate(float deltaTime)
        {
            CheckGround();

            if (_groundFoundFrameCount > 0)
            {
                UpdateLookAtTarget(deltaTime);
            }
            else
            {
                UpdateMoveDown(deltaTime);
            }

            // Runs after both paths, so the hinge limits are applied on every update.
            _rotationLimitHinge.Apply();
        }

        private void UpdateMoveDown(float deltaTime)
        {
            OnGround = false;
            // Angular speed in degrees per second, accelerating toward speedDown; Rotate turns
            // about the hinge axis in the body's local space.
            _speed = Mathf.MoveTowards(_speed, speedDown, accelerationDown * deltaTime);
            body.Rotate(_axis, _speed * deltaTime);
        }

        private void UpdateLookAtTarget(float deltaTime)
        {
            var center = _restored ? _myPosition : body.position;
            // Aims from the body center to the ground point raised by offset along root up, then
            // applies offsetAngle and the difference captured at Init.
            var newRotation = Quaternion.LookRotation(_groundPoint + _groundNormal * offset - center,
                                                      _root.up) * _offsetRotation * _diffRotation;
            var targetPosition = _restored ? _myTargetPosition : target.position;
            _restored = false;

            // Compares the ground height with the offset target height. A negative value means the
            // ground lies below the target and selects the down speed and acceleration.
            var pointDelta = _groundPoint.y - (targetPosition - _groundNormal * offset).y;
            OnGround = pointDelta >= OnGroundBorder;

            var down = pointDelta < 0f;
            var currentSpeed = down ? speedDown : speedUp;
            var currentAcceleration = down ? accelerationDown : accelerationUp;

            // A reversal restarts the speed at zero.
            if (down != _lastDownDirection)
            {
                _speed = 0f;
                _lastDownDirection = down;
            }

            _speed = Mathf.MoveTowards(_speed, currentSpeed, currentAcceleration * deltaTime);

            // Differences up to 1 degree are left as they are; larger ones close at _speed degrees
            // per second.
            if (Quaternion.Angle(body.rotation, newRotation) > 1.0f)
            {
                body.rotation = Quaternion.RotateTowards(body.rotation, newRotation, deltaTime * _speed);
            }
        }

        private void CheckGround()
        {
            bool foundGround = false;

            RaycastHit hit = new RaycastHit();

            // Completed handles are read in array order. Once one hits, any later completed handle
            // is released without being read, and misses are released too.
            foreach (var hitScanHandle in _hitScanHandles)
            {
                if (!hitScanHandle.Complete())
                {
                    continue;
                }

                if (foundGround)
                {
                    hitScanHandle.Release();
                    continue;
                }

                hitScanHandle.GetHit(ref hit);

                if (hit.collider == null)
                {
                    hitScanHandle.Release();
                    continue;
                }

                foundGround = true;
                _groundFoundFrameCount = GroundFoundFrameCount;
                _groundPoint = hit.point;
                // The normal is taken as root up, not the hit surface normal, so offset is applied
                // along root up.
                _groundNormal = _root.up;

                hitScanHandle.Release();
            }

            if (foundGround)
            {
                return;
            }

            // An update with no hit from either ray lowers the grace counter by one.
            if (_groundFoundFrameCount > 0)
            {
                _groundFoundFrameCount--;
            }
        }

        private void OnDrawGizmos()
        {
            if (target == null)
            {
                return;
            }

            var targetPosition = target.position;
            var myPosition = transform.position;

            Gizmos.color = Color.blue;

            var delta = targetPosition - myPosition;
            // Vector perpendicular to the body-to-target line in the YZ plane, flipped for back
            // suspensions, and drawn from the target with the check length.
            var ortho = new Vector3(0, -delta.z, delta.y).normalized;
            if (isBack)
            {
                ortho *= -1f;
            }

            Gizmos.DrawLine(myPosition, myPosition + delta);
            Gizmos.DrawLine(targetPosition, targetPosition + ortho * groundCheckDistance);

            if (_groundFoundFrameCount > 0)
            {
                Gizmos.DrawCube(_groundPoint, Vector3.one * 0.1f);
            }
        }

        public void Store(ClientEntity rootEntity, ref IPhysicsPartState state)
        {
            VerticalVehicleSuspensionState verticalVehicleSuspensionState = state as VerticalVehicleSuspensionState;
            if (verticalVehicleSuspensionState == null)
            {
                verticalVehicleSuspensionState = new VerticalVehicleSuspensionState();
                state = verticalVehicleSuspensionState;
            }

            Vector3 myPosition = rootEntity.position.value;

            // Positions are stored as offsets from the entity's position, so Restore can rebuild
            // them around wherever the entity is afterwards.
            verticalVehicleSuspensionState.groundPointOffset = myPosition - _groundPoint;
            verticalVehicleSuspensionState.positionOffset = myPosition - body.position;
            verticalVehicleSuspensionState.targetOffset = myPosition - target.position;
        }

        public void Restore(ClientEntity rootEntity, IPhysicsPartState state)
        {
            // Direct cast, so the state must come from this class's Store.
            VerticalVehicleSuspensionState verticalVehicleSuspensionState = (VerticalVehicleSuspensionState)state;

            Vector3 myPosition = rootEntity.position.value;

            _groundPoint = myPosition - verticalVehicleSuspensionState.groundPointOffset;
            _myPosition = myPosition - verticalVehicleSuspensionState.positionOffset;
            _myTargetPosition = myPosition - verticalVehicleSuspensionState.targetOffset;

            // Makes the next UpdateLookAtTarget use the rebuilt body and target positions instead
            // of the transforms.
            _restored = true;
        }
    }
}
