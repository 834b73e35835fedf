/*
 * Tilts a locally controlled vehicle to follow the ground under four probe points and, after a
 * short time in the air, pitches it relative to its direction of travel. EmbedToEntity registers
 * AfterHandle as an after-process. Each call first checks whether the body has moved, turned or
 * changed grounded state enough to re-sample the ground and rebuild a target rotation, then blends
 * toward that target. A countdown in _groundOrientationTime limits how long the blend runs after
 * each change, so a still vehicle stops being rotated.
 */
using Talvitec.Jas.Client.Utils;
using Talvitec.Jas.Shared;
using Talvitec.Jas.Shared.CoreGameplay.Ecs;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Shared.Utils;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views.Vehicle
{
    public class VehicleGroundOrientationControllerPart : MonoBehaviour, IViewControllerPart, IProcessAfterHandler
    {
        /// <summary>
        /// Lerp factor per second used while tilting in free fall.
        /// </summary>
        private const float FlyChangeRotationSpeed = 5f;

        /// <summary>
        /// Blend time granted right after embedding; later changes grant OrientationTime.
        /// </summary>
        private const float StartOrientationTime = 2f;
        private const float OrientationTime = 1f;
        
        /// <summary>
        /// Re-sampling thresholds: lateral movement in world units and yaw change in degrees.
        /// </summary>
        private const float DeltaPositionBorder = 0.1f;
        private const float DeltaRotationBorder = 1f;

        private static readonly Symbol ProcessName = Symbol.ValueOf("Process.VehicleGroundOrientationControllerPart");

        [SerializeField]
        private float raycastDist = 5f;
        [SerializeField]
        private float rotationSpeed = 5f;
        [SerializeField]
        private float clampAngleX = 35f;
        [SerializeField]
        private float clampAngleZ = 35f;
        [SerializeField]
        private bool useClampRotation;

        [Header("Raycast positions")]
        [SerializeField]
        private Transform frontLeftPoint;
        [SerializeField]
        private Transform frontRightPoint;
        [SerializeField]
        private Transform rearLeftPoint;
        [SerializeField]
        private Transform rearRightPoint;

        [Header("Free fall")]
        [SerializeField]
        private bool useFreeFall = true;
        [SerializeField]
        private float freeFallAngle = 25f;
        [SerializeField]
        private float freeFallAngleSpeed = 45f;
        [SerializeField]
        private float freeFallAngleDelay = 0.1f;

        /// <summary>
        /// Indexed front-left, front-right, rear-left, rear-right; the triangles in CalcRotation
        /// depend on this order.
        /// </summary>
        private readonly Vector3[] _raycastPointOffsets = new Vector3[4];
        private readonly Vector3[] _groundPoints = new Vector3[4];
        /// <summary>
        /// False marks a probe whose stored ground point is left over from an earlier sample.
        /// </summary>
        private readonly bool[] _groundFounds = new bool[4];

        private ClientEntity _entity;
        private ClientEntity _executeEntity;
        private Transform _myTransform;

        private bool _init;
        /// <summary>
        /// Lifts each cast start by half raycastDist, so a cast of raycastDist ends half that
        /// distance below the probe.
        /// </summary>
        private Vector3 _upOffset;
        
        /// <summary>
        /// Seconds of ground blending left; reset on each re-sample and while airborne.
        /// </summary>
        private float _groundOrientationTime;

        private Vector3 _lastBodyPosition;
        private float _lastBodyRotation;

        private bool _lastGrounded;
        private float _timeInAir;

        private Quaternion _targetRotation;
        private Vector3 _rotationLimitAngles;
        
        public void EmbedToEntity(Contexts contexts, ClientEntity entity)
        {
            _entity = entity;
            _myTransform = transform;
            _executeEntity = contexts.client.CreateEntity();
            _executeEntity.AddProcessAfter(ProcessName, this);

            CalcPointOffsets();
            InitData();
            // Set only after offsets and baselines exist; UpdateOrientation and OnDrawGizmos check
            // it.
            _init = true;
        }

        private void CalcPointOffsets()
        {
            var offsetFrontLeft = frontLeftPoint.localPosition.ToLateral();
            var offsetFrontRight = frontRightPoint.localPosition.ToLateral();
            var offsetRearLeft = rearLeftPoint.localPosition.ToLateral();
            var offsetRearRight = rearRightPoint.localPosition.ToLateral();

            _raycastPointOffsets[0] = offsetFrontLeft;
            _raycastPointOffsets[1] = offsetFrontRight;
            _raycastPointOffsets[2] = offsetRearLeft;
            _raycastPointOffsets[3] = offsetRearRight;
        }

        private void InitData()
        {
            _groundOrientationTime = StartOrientationTime;

            _lastBodyPosition = _myTransform.position;
            _lastBodyRotation = _myTransform.localEulerAngles.y;

            _rotationLimitAngles = new Vector3(clampAngleX, 0f, clampAngleZ);
            _upOffset = Vector3.up * raycastDist * 0.5f;
        }
        
        public void DetachFromEntity(ClientEntity entity)
        {
            _executeEntity?.RemoveProcessAfter();
            _entity = null;
        }

        private void UpdateOrientation(float deltaTime)
        {
            if (!_init)
                return;
            UpdateReliefOrientation(deltaTime);
        }

        private void UpdateDeltaPositionAndRotation()
        {
            var position = _myTransform.position;
            var deltaPos = position - _lastBodyPosition;
            var rotation = _myTransform.localEulerAngles.y;
            // ClampAngle180 wraps the yaw difference, so going from 359 to 1 degree counts as a 2
            // degree turn, which crosses the 1 degree border.
            var deltaRot = MathExt.ClampAngle180(rotation - _lastBodyRotation);
            var grounded = _entity.hasGrounded;
            if (deltaPos.ToLateral().IsAlmostZero(DeltaPositionBorder) && Mathf.Abs(deltaRot) <= DeltaRotationBorder && grounded == _lastGrounded)
            {
                // The baseline does not move on this return, so small steps add up until one of
                // the borders is crossed.
                return;
            }

            _lastBodyPosition = position;
            _lastBodyRotation = rotation;
            _lastGrounded = grounded;

            _groundOrientationTime = OrientationTime;

            // The contact normal counts only when grounded; in the air straight up is used.
            var bodyNormal = grounded ? _entity.grounded.hit.normal : Vector3.up;
            FindGround();
            CalcRotation(bodyNormal);
        }

        private void UpdateReliefOrientation(float deltaTime)
        {
            if (!_entity.hasGrounded)
            {
                // Holding the timer full while airborne gives the landing a full blend period.
                _groundOrientationTime = OrientationTime;
                if (useFreeFall)
                {
                    UpdateFreeFallOrientation(deltaTime);
                    return;
                }
            }
            else
            {
                _timeInAir = 0f;
            }
            
            // Once the countdown runs out, the body keeps its rotation until the next re-sample.
            if (_groundOrientationTime <= 0f)
                return;

            _groundOrientationTime -= deltaTime;
            UpdateOnGroundOrientation(deltaTime);
        }

        private void UpdateOnGroundOrientation(float deltaTime)
        {
            // Each frame closes deltaTime*rotationSpeed of the remaining gap: at 0.02 s and speed
            // 5, that is 10 percent.
            _myTransform.rotation = Quaternion.Lerp(_myTransform.rotation, _targetRotation, deltaTime * rotationSpeed);
        }

        private void FindGround()
        {
            var myPosition = _myTransform.position;
            var dirForward = _myTransform.forward.ToLateralNormalized();
            var dirRight = _myTransform.right.ToLateralNormalized();
            
            // Probes start from the body position, offset by z along forward and x along right, so
            // the probes' own heights are ignored.
            for (var i = 0; i < _raycastPointOffsets.Length; i++)
            {
                var found = GroundCheckUtils.FindGround(myPosition 
                                                    + dirForward * _raycastPointOffsets[i].z 
                                                    + dirRight * _raycastPointOffsets[i].x 
                                                    + _upOffset,
                    Vector3.down, raycastDist, out var groundPoint, out _);

                _groundFounds[i] = found;
                if (found)
                {
                    _groundPoints[i] = groundPoint;
                }
            }
        }

        private void CalcRotation(Vector3 bodyNormal)
        {
            var normal1 = Vector3.zero;
            var normal2 = Vector3.zero;

            // A triangle's normal counts only when all three of its probes hit; a missing triangle
            // adds zero. Both windings point up on flat ground when front points lie ahead and
            // right points to the right.
            if (_groundFounds[0] && _groundFounds[1] && _groundFounds[2])
            {
                normal1 = GetNormal(_groundPoints[0], _groundPoints[1], _groundPoints[2]);
            }

            if (_groundFounds[1] && _groundFounds[2] && _groundFounds[3])
            {
                normal2 = GetNormal(_groundPoints[3], _groundPoints[2], _groundPoints[1]);
            }

            // On flat ground with an upward contact normal the sum is (0,3,0), which normalizes to
            // straight up.
            var mergedGroundNormal = (bodyNormal + normal1 + normal2).normalized;
                
            // Crossing the negated ground normal with the current right axis gives a forward in
            // the ground plane, so yaw is kept; with normal up and right (1,0,0) this gives
            // (0,0,1).
            var newForward = Vector3.Cross(-mergedGroundNormal, _myTransform.right);
            _targetRotation = Quaternion.LookRotation(newForward, mergedGroundNormal);
                
            if (useClampRotation)
            {
                // The limits are clampAngleX and clampAngleZ, with 0 for Y.
                _targetRotation = _targetRotation.ClampRotation(_rotationLimitAngles, true, false, true);
            }   
        }

        private static Vector3 GetNormal(Vector3 basePoint, Vector3 target1, Vector3 target2)
        {
            var dir1 = target1 - basePoint;
            var dir2 = target2 - basePoint;
            return Vector3.Cross(dir1, dir2).normalized;
        }

        private void UpdateFreeFallOrientation(float deltaTime)
        {
            _timeInAir += deltaTime;
            // No tilting happens until the body has been airborne for freeFallAngleDelay seconds.
            if (_timeInAir < freeFallAngleDelay)
                return;
            
            Vector3 direction;
            // Heading comes from the lateral velocity, or from the body's forward when there is no
            // velocity or it is almost zero.
            if (_entity.hasVelocity)
            {
                direction = _entity.velocity.value.ToLateral();
                if (direction.IsAlmostZero(0.01f))
                {
                    direction = _myTransform.forward;
                }
            }
            else
            {
                direction = _myTransform.forward;
            }
            
            var upNormal = _myTransform.up;
            var dirForward = direction.ToLateralNormalized();
            var dirProjected = Vector3.ProjectOnPlane(direction, upNormal);
            var upDir = Vector3.Cross(dirProjected, -upNormal);

            var angleForward = Vector3.Angle(dirForward, dirProjected);
            // With freeFallAngle 25, a projected heading climbing 10 degrees gives 35, one
            // dropping 10 gives 15, and one dropping 25 gives 0, which ends the tilt below.
            var correctedAngle = dirProjected.y > 0f ? angleForward + freeFallAngle : freeFallAngle - angleForward;

            if (Mathf.Abs(correctedAngle) < 1f)
                return;

            // The projected heading turns about upDir by freeFallAngleSpeed*deltaTime degrees,
            // capped by correctedAngle, and the body blends toward a rotation built from it.
            var newUpDir = Quaternion.AngleAxis(Mathf.Clamp(freeFallAngleSpeed * deltaTime, 0f, correctedAngle), upDir) * dirProjected;
            var newDirRight = Vector3.Cross(newUpDir, upDir);
            _myTransform.rotation =
                Quaternion.Lerp(_myTransform.rotation, Quaternion.LookRotation(Vector3.Cross(_myTransform.right, newDirRight), newDirRight), deltaTime * FlyChangeRotationSpeed);
        }

        public ProcessState AfterHandle(Contexts contexts, Entitas.IEntity process, float deltaTime)
        {
            // Remote-controlled entities are skipped entirely, so only locally driven vehicles are
            // tilted here.
            if (_entity.isRemoteControl)
            {
                return ProcessState.Continue;
            }
            
            // Re-sampling runs before blending so that the blend uses a target built from this
            // frame's pose.
            UpdateDeltaPositionAndRotation();
            UpdateOrientation(deltaTime);

            return ProcessState.Continue;
        }

        private void OnDrawGizmos()
        {
            if (!_init)
                return;

            var myPosition = _myTransform.position;
            var dirForward = _myTransform.forward.ToLateralNormalized();
            var dirRight = _myTransform.right.ToLateralNormalized();

            Gizmos.color = Color.blue;
            for (var i = 0; i < _raycastPointOffsets.Length; i++)
            {
                // Blue cubes mark probe positions at body height; green cubes show the stored
                // ground points, including stale ones from probes that missed.
                Gizmos.DrawCube(myPosition + dirForward * _raycastPointOffsets[i].z + dirRight * _raycastPointOffsets[i].x, Vector3.one * 0.25f);
            }

            Gizmos.color = Color.green;
            foreach (var groundPoint in _groundPoints)
            {
                Gizmos.DrawCube(groundPoint, Vector3.one * 0.25f);
            }
        }
    }
}
