/*
 * Rolls this transform about a fixed local axis so that it follows the slope of the ground under
 * the target transforms, running as a corrector with priority 15. Each CustomUpdate casts down
 * under every target and keeps the two highest hits. It turns the line between those hits into a
 * roll angle measured against the parent view's right axis. It then steps the local rotation
 * toward that angle at a capped speed, and finally lets the RotationLimitHinge apply its limit.
 */
using Talvitec.Jas.Client.CoreGameplay.LegsIK;
using Talvitec.Jas.Client.Utils;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using RootMotion.FinalIK;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views.Vehicle
{
    [RequireComponent(typeof(RotationLimitHinge))]
    public class RollVehicleSuspension : BaseCorrector
    {
        public Vector3 axis;
        public Transform[] targets;
        /// <summary>
        /// Maximum number of degrees per second that the local rotation may turn toward the target.
        /// </summary>
        public float rotationSpeed = 45f;
        /// <summary>
        /// Length of each ground cast; the cast starts half this distance above a target, so it
        /// reaches half this distance below it.
        /// </summary>
        public float groundCheckDistance = 4f;
        
        private RotationLimitHinge _rotationLimitHinge;
        private Vector3[] _groundPoints;
        private int _groundFoundCount;
        /// <summary>
        /// Marks which of the two stored points is lower, which is the slot that a higher later hit
        /// replaces.
        /// </summary>
        private int _minIndex;
        private Transform _myTransform, _mainTransform;

        private Quaternion _targetRotation;
        private Quaternion _initRotation;

        public override int Priority => 15;

        public override void Init(Contexts contexts, HitScansService hitScansService)
        {
            _rotationLimitHinge = GetComponent<RotationLimitHinge>();
            _groundPoints = new Vector3[2];
            // Angles are measured against the right and forward axes of the IViewController found
            // on this object or above it, so one must exist there.
            _mainTransform = ((MonoBehaviour) GetComponentInParent<IViewController>()).transform;
            _myTransform = transform;
            // The starting local rotation is the fallback whenever fewer than two ground points
            // are found.
            _initRotation = _myTransform.localRotation;
            _targetRotation = _initRotation;
        }

        public override void CustomUpdate(float deltaTime)
        {
            // Ground points must be refreshed before the angle is computed, and the hinge limit is
            // applied only after the new rotation is set.
            FillGroundPoints();
            UpdateRotation(deltaTime);
            _rotationLimitHinge.Apply();
        }

        private void UpdateRotation(float deltaTime)
        {
            if (_groundFoundCount > 1f)
            {
                var dir = _groundPoints[1] - _groundPoints[0];
                var dirRight = _mainTransform.right;
                var angle = Vector3.SignedAngle(dir, dirRight, _mainTransform.forward);

                // Folding into -90..90 makes the result independent of which point comes first:
                // -170 becomes 10 and 100 becomes -80, each describing the same line.
                if (angle < -90f)
                    angle += 180f;
                if (angle > 90f)
                    angle -= 180f;

                // The target is built from the angle about axis alone; _initRotation is used only
                // when no slope is found.
                _targetRotation = Quaternion.AngleAxis(angle, axis);
            }
            else
            {
                _targetRotation = _initRotation;
            }

            _myTransform.localRotation = Quaternion.RotateTowards(_myTransform.localRotation, _targetRotation, rotationSpeed * deltaTime);
        }

        private void FillGroundPoints()
        {
            // Only the count is reset each frame; old array values stay but are overwritten before
            // they count as found.
            _groundFoundCount = 0;
            foreach (var target in targets)
            {
                CheckGround(target); 
            }
        }

        private void CheckGround(Transform target)
        {
            var targetPosition = target.position;
            
            if (!GroundCheckUtils.FindGround(targetPosition + Vector3.up * groundCheckDistance * 0.5f, 
                    Vector3.down, groundCheckDistance, 
                    out var point, out _))
            {
                return;
            }

            if (_groundFoundCount == 0)
            {
                _groundFoundCount++;
                _groundPoints[0] = point;
                return;
            }
            else if (_groundFoundCount == 1)
            {
                _groundFoundCount++;
                _groundPoints[1] = point;
                // With hits at heights 2 and 5, _minIndex becomes 0; a third hit at 3 replaces
                // slot 0, leaving 3 and 5, so the two highest hits remain.
                _minIndex = _groundPoints[0].y <= _groundPoints[1].y ? 0 : 1;
            }
            else
            {
                if (point.y > _groundPoints[_minIndex].y)
                {
                    _groundPoints[_minIndex] = point;
                }
                
                _minIndex = _groundPoints[0].y <= _groundPoints[1].y ? 0 : 1;
            }
        }

        private void OnDrawGizmos()
        {
            // Nothing is drawn until a slope has been measured from two points.
            if (_groundFoundCount < 2)
                return;
            
            Gizmos.color = Color.magenta;
            foreach (var target in targets)
            {
                if (target == null) continue;
                
                var targetPosition = target.position;
                
                Gizmos.DrawLine(targetPosition + Vector3.up * groundCheckDistance * 0.5f,
                    targetPosition + Vector3.down * groundCheckDistance * 0.5f);
            }
            
            Gizmos.DrawCube(_groundPoints[0], Vector3.one * 0.1f);
            Gizmos.DrawCube(_groundPoints[1], Vector3.one * 0.1f);
            Gizmos.DrawLine(_groundPoints[0], _groundPoints[0] + _mainTransform.right);
        }
    }
}
