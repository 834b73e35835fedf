/*
 * Moves a body up and down in its parent's space, between limits above and below its rest
 * position, following ground found by raycasts. A ray is scheduled in CustomBeforeUpdate and its
 * result is read in CustomUpdate. A hit refreshes a three-read grace counter; while the counter is
 * positive the body eases toward a height set by the ground point, otherwise it sinks toward the
 * bottom limit. Init creates a sibling marker holding the rest pose, so the ray origin and the
 * center do not ride on the moving body. At LOD levels above 2, no rays are cast and the body is
 * held at rest.
 */
using Talvitec.Jas.Client.CoreGameplay.LegsIK;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views.Vehicle
{
    public class VerticalLinearSuspension : BaseCorrector, IOnGroundSimpleData, ICorrectorLodLevel
    {
        [SerializeField] private float groundCheckDistance = 1.0f;
        [SerializeField] private Transform body;
        [SerializeField] private Transform root;
        [SerializeField] private float groundOffset = 0.0f;
        [SerializeField] private float topOffset;
        [SerializeField] private float bottomOffset;
        [SerializeField] private float speedUp = 10.0f;
        [SerializeField] private float accelerationUp = 10.0f;
        [SerializeField] private float speedDown = 10.0f;
        [SerializeField] private float accelerationDown = 10.0f;

        public override int Priority => 10;

        public bool OnGround { get; private set; }

        private Transform _root;
        private Transform _originalCenter;
        private Vector3 _targetOffset;
        private Vector3 _topBodyPosition;
        private Vector3 _centerBodyPosition;
        private Vector3 _bottomBodyPosition;
        private int _groundFoundFrameCount;
        /// <summary>
        /// Number of consecutive reads without a hit before the body starts dropping.
        /// </summary>
        private const int GroundFoundFrameCount = 3;

        private Vector3 _groundPoint;
        private float _speed;
        private bool _lastDownDirection;
        
        private int _lodLevel = 0;

        private HitScansService _hitScansService;
        private const int MaxLodLevel = 2;

        private HitScanHandle _hitScanHandle;

        public override void Init(Contexts contexts, HitScansService hitScansService)
        {
            _hitScansService = hitScansService;
            // Ray direction and ground offset use root's up; when no root is set, the body's own
            // up is used.
            _root = root != null ? root : body;

            // A new marker object under the body's parent copies the body's starting local pose.
            // The top, center and bottom limits are taken from it once.
            GameObject originalGameObject = new GameObject("OriginalOf_" + body.name);
            _originalCenter = originalGameObject.transform;
            _originalCenter.parent = body.parent;
            _originalCenter.localPosition = body.localPosition;
            _originalCenter.localRotation = body.localRotation;

            _centerBodyPosition = _originalCenter.localPosition;
            _topBodyPosition = _centerBodyPosition + new Vector3(0, topOffset, 0);
            _bottomBodyPosition = _centerBodyPosition - new Vector3(0, bottomOffset, 0);
        }

        public override void CustomBeforeUpdate(float deltaTime)
        {
            if (_lodLevel > MaxLodLevel)
            {
                return;
            }
            
            RequestCheckGround();
        }

        private void RequestCheckGround()
        {
            Vector3 myPosition = _originalCenter.position;

            Vector3 rootUp = _root.up;
            Vector3 down = -rootUp;
            // The ray starts half the check distance above the rest point and runs the full
            // distance down, so with 1.0 it covers 0.5 above to 0.5 below.
            Vector3 halfUp = rootUp * groundCheckDistance * 0.5f;
            _hitScanHandle =
                    _hitScansService.ScheduleRaycast(myPosition + halfUp, down, groundCheckDistance, 1);
        }

        public override void CustomUpdate(float deltaTime)
        {
            if (_lodLevel > MaxLodLevel)
            {
                return;
            }
            
            CheckGround();

            // A positive counter means ground was hit within the last three reads.
            if (_groundFoundFrameCount > 0)
            {
                UpdateLookAtTarget(deltaTime);
            }
            else
            {
                UpdateMoveDown(deltaTime);
            }
        }

        private void UpdateMoveDown(float deltaTime)
        {
            OnGround = false;
            body.localPosition = Vector3.MoveTowards(body.localPosition, _bottomBodyPosition, speedDown * deltaTime);
        }

        private void UpdateLookAtTarget(float deltaTime)
        {
            var targetPosition = _groundPoint + _root.up * groundOffset;

            var selfPosition = _originalCenter.position;
            var toTargetVectorDelta = targetPosition.y - selfPosition.y;
            // magnitude is the full 3D distance to the target, while the up-or-down choice uses
            // only the Y difference.
            var magnitude = (targetPosition - selfPosition).magnitude;

            if (toTargetVectorDelta >= 0f)
            {
                // Above or level: lift toward the top limit by distance over topOffset, capped at
                // 1. With topOffset 0.2, a target 0.1 away gives t 0.5, halfway between center and
                // top.
                var localMagnitude = Mathf.Min(magnitude, topOffset);
                var t = localMagnitude / topOffset;
                _targetOffset = Vector3.Lerp(_centerBodyPosition, _topBodyPosition, t);
                OnGround = true;
            }
            else
            {
                // Below: the body counts as grounded only while the target is closer than
                // bottomOffset, and it lowers toward the bottom limit by the same capped ratio.
                OnGround = magnitude < bottomOffset;
                var localMagnitude = Mathf.Min(magnitude, bottomOffset);
                var t = localMagnitude / bottomOffset;
                _targetOffset = Vector3.Lerp(_centerBodyPosition, _bottomBodyPosition, t);
            }

            var down = toTargetVectorDelta < 0f;
            var currentSpeed = down ? speedDown : speedUp;
            var currentAcceleration = down ? accelerationDown : accelerationUp;

            // Speed restarts from zero whenever the direction flips, then accelerates toward the
            // speed limit for the new direction.
            if (down != _lastDownDirection)
            {
                _speed = 0f;
                _lastDownDirection = down;
            }

            _speed = Mathf.MoveTowards(_speed, currentSpeed, currentAcceleration * deltaTime);

            body.localPosition = Vector3.MoveTowards(body.localPosition, _targetOffset, deltaTime * _speed);
        }

        private void CheckGround()
        {
            // No result yet leaves the counter and ground point unchanged, so a pending ray is not
            // treated as a miss.
            if (!_hitScanHandle.Complete())
            {
                return;
            }

            if (!_hitScanHandle.IsCompleted)
            {
                return;
            }

            RaycastHit hit = new RaycastHit();
            _hitScanHandle.GetHit(ref hit);

            if (hit.collider == null)
            {
                // A miss lowers the counter by one; after three misses in a row, the body starts
                // sinking.
                ReduceGroundFrameCount();
                _hitScanHandle.Release();
                return;
            }

            // A hit refills the counter to three and stores the point used as the target in
            // UpdateLookAtTarget.
            _groundFoundFrameCount = GroundFoundFrameCount;
            _groundPoint = hit.point;
            
            _hitScanHandle.Release();
        }

        private void ReduceGroundFrameCount()
        {
            if (_groundFoundFrameCount > 0)
            {
                _groundFoundFrameCount--;
            }
        }

        private void OnDrawGizmos()
        {
            if (body == null)
            {
                return;
            }

            Gizmos.color = Color.blue;
            // Sphere radius is the mean of the two travel limits.
            var r = (topOffset + bottomOffset) * 0.5f;
            Gizmos.DrawSphere(body.position, r);
        }

        public void SetLodLevel(int lodLevel)
        {
            // Resets the body only on a rise to a level above 2. For example, 2→3 and 3→4 reset
            // it, 4→3 does not, and updates resume at level 2 or below.
            if (lodLevel > _lodLevel && lodLevel > MaxLodLevel)
            {
                SetOutOfLodState();
            }
            
            _lodLevel = lodLevel;
        }

        private void SetOutOfLodState()
        {
            // Stops motion, puts the body back at rest, and releases the outstanding ray, since
            // CustomBeforeUpdate schedules no new one at this level.
            _speed = 0;
            body.localPosition = _centerBodyPosition;
            _hitScanHandle.Release();
        }
    }
}
