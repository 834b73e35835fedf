/*
 * Turns a foot bone toward the ground found under a target point, smoothing the turn at a fixed
 * angular speed. Init captures the bone's rest rotation and its rotation offset from the look-at
 * direction. Each CustomUpdate casts down along the mech's up axis, builds a target rotation by
 * looking at the hit point or against the ground normal, and rotates a saved rotation toward it.
 * When LOD is above 1 or the progress given through SetProgress is 0.5 or less, it idles and may
 * return the bone to rest. A RotationLimit on the bone, if present, is applied here after each
 * rotation rather than automatically.
 */
using Talvitec.Jas.Client.Utils;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.Logging;
using RootMotion.FinalIK;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.LegsIK
{
    public class FootCorrectorV2 : BaseCorrector, ICorrectorLodLevel, IProgressIK
    {
        private const float RotationSpeed = 180;
        private const int MaxLodLevel = 1;
        private const float IKBorder = 0.5f;
        public Transform body;
        public FootPositioning footPositioning;
        public Transform target;
        public Vector3 lookAtOffset;
        public float raycastDistance = 1f;
        public float balance = 0.5f;

        [Header("Only for program IK")] public bool returnToStartPos;

        private Transform _myTransform;
        private Transform _mechTransform;
        private Vector3 _lastHitPosition;
        private Quaternion _startLocalRotation;
        private Quaternion _diffRotation;
        private Quaternion _targetRotation;
        private Quaternion _savedRotation;
        private int _lodLevel;
        private float _progressIK;
        private RotationLimit _rotationLimit;
        private bool _useRotationLimit;
        private bool _disabled;

        private static readonly ILog Log = LogManager.CreateLog<FootCorrectorV2>();

        public override int Priority => 5;

        public enum FootPositioning
        {
            ByTargetPosition,
            ByGroundNormal
        }

        public override void Init(Contexts contexts, HitScansService hitScansService)
        {
            // Requires a CharacterController on this object or a parent; its up axis drives the
            // ground cast and the look-at up vector.
            _mechTransform = GetComponentInParent<CharacterController>().transform;
            _myTransform = body != null ? body : transform;
            CalcDiffRotation();
            // The offset from CalcDiffRotation is applied to every look-at result. The rest
            // pose is the bone's current local rotation and needs no offset.
            _startLocalRotation = _myTransform.localRotation;
            _savedRotation = _startLocalRotation;
            _targetRotation = _startLocalRotation;
            _rotationLimit = _myTransform.GetComponent<RotationLimit>();
            if (_rotationLimit != null)
            {
                // Disabled so the limit runs only through the Apply call in CustomUpdate, after
                // the smoothed rotation is written.
                _rotationLimit.Disable();
                _useRotationLimit = true;
            }
        }

        private void CalcDiffRotation()
        {
            // Inverse(look) * bone gives the bone's world rotation relative to the direction
            // toward the target; it is identity when the bone already faces it.
            var targetDirRotation = Quaternion.LookRotation(target.position + lookAtOffset - _myTransform.position);
            var myRotation = _myTransform.rotation;
            _diffRotation = Quaternion.Inverse(targetDirRotation) * myRotation;
        }

        public override void CustomUpdate(float deltaTime)
        {
            // Progress of exactly 0.5 still counts as off.
            if (_lodLevel > MaxLodLevel || _progressIK <= IKBorder)
            {
                if (returnToStartPos)
                {
                    // At 180 degrees per second, a deltaTime of 0.02 allows 3.6 degrees per frame.
                    _myTransform.localRotation =
                        Quaternion.RotateTowards(_myTransform.localRotation, _startLocalRotation,
                            deltaTime * RotationSpeed);
                }

                _disabled = true;
                return;
            }

            if (_disabled)
            {
                // On leaving the idle state, smoothing restarts from the bone's current pose, so a
                // bone moved while idle doesn't snap back to an old saved rotation.
                _disabled = false;
                _savedRotation = _myTransform.localRotation;
            }

            Vector3 mechUpVector = _mechTransform.up;
            // Origin sits raycastDistance * balance above the target; with the defaults 1 and 0.5
            // it starts 0.5 above, and a cast of length 1 ends 0.5 below the target.
            Vector3 origin = target.position + mechUpVector * (raycastDistance * balance);
            if (GroundCheckUtils.FindGround(
                    origin,
                    -mechUpVector,
                    raycastDistance,
                    out var targetHitPoint,
                    out var normalHitPoint))
            {
                if (footPositioning == FootPositioning.ByTargetPosition)
                {
                    _lastHitPosition = targetHitPoint;
                }
                else
                {
                    // Bone position minus the normal is a point one normal length away against the
                    // surface normal, so the bone is aimed opposite the ground normal.
                    _lastHitPosition = _myTransform.position - normalHitPoint;
                }

                LookAtLastHitPosition();
            }
            else
            {
                // With no ground found, aim back at the rest pose instead of holding the last hit.
                _targetRotation = _startLocalRotation;
            }

            _savedRotation = Quaternion.RotateTowards(_savedRotation, _targetRotation, deltaTime * RotationSpeed);

            _myTransform.localRotation = _savedRotation;

            if (!_useRotationLimit)
            {
                return;
            }

            _rotationLimit.Apply();
            // Reading the rotation back after Apply makes the next step start from the limited
            // rotation.
            _savedRotation = _myTransform.localRotation;
        }

        private void LookAtLastHitPosition()
        {
            // LookAt is used only to compute a rotation; the previous local rotation is restored
            // so the bone moves only through the smoothed path in CustomUpdate.
            var prevLocalRotation = _myTransform.localRotation;
            _myTransform.LookAt(_lastHitPosition + lookAtOffset, _mechTransform.up);
            _targetRotation = _myTransform.localRotation * _diffRotation;
            _myTransform.localRotation = prevLocalRotation;
        }

        private void OnDrawGizmos()
        {
            if (body == null)
                return;
            Gizmos.color = Color.blue;
            Gizmos.DrawLine(body.position, _lastHitPosition);
            Gizmos.DrawCube(_lastHitPosition, Vector3.one * 0.1f);
        }

        public void SetLodLevel(int lodLevel)
        {
            _lodLevel = lodLevel;
        }

        /// <summary>
        /// Values of 0.5 or less make CustomUpdate idle.
        /// </summary>
        public void SetProgress(float progress)
        {
            _progressIK = progress;
        }
    }
}
