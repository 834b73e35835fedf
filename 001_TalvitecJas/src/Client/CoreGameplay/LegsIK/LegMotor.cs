/*
 * Drives one procedural leg. Each frame it raycasts for a ground point near the leg's rest
 * position, decides whether the foot should step there, animates the foot along an arc, then runs
 * the CCD IK solver and the foot correctors. A controller calls UpdateLeg once per frame, and this
 * only works after Start has cached the transform and detached legSnapTarget. The target transform
 * marks the ground point that was found, while legSnapTarget is the foot position the IK follows.
 * Neighbouring motors read each other's movingToTarget flag, so a leg waits while an adjacent leg
 * is mid-step. Store and Restore save and reapply the foot state relative to the root entity's
 * position.
 */
using System;
using Talvitec.Jas.Client.Utils;
using Talvitec.Jas.Shared;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.Utils;
using RootMotion.FinalIK;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace Talvitec.Jas.Client.CoreGameplay.LegsIK
{
    public class LegMotor : MonoBehaviour, IPhysicsPart
    {
        /// <summary>
        /// Per-leg saved state. Both vectors are the root position minus a world point, so Restore
        /// can rebuild those points around whatever root position the entity has at that time.
        /// </summary>
        private class LegState : IPhysicsPartState
        {
            public Vector3 legOffset;
            public Vector3 startOffset;
        }

        [Header("Steps")]
        public float radius = 1.0f;

        public float legStepHeight = 0.5f;
        public float legStepSpeedFactor = 1.5f;

        [Header("Find ground")]
        public float raycastDist = 12f;

        [Range(0,1)]
        public float raycastUpKf = 0.33f;
        
        /// <summary>
        /// Multiplied by deltaTime, this sets both how fast the movement direction is smoothed and
        /// how fast the ground node turns toward the surface normal.
        /// </summary>
        private const float GroundNodeRotationSpeed = 5;

        public CCDIK ik;

        /// <summary>
        /// Copied in from LegsController's speed field; it scales how quickly a step progresses.
        /// </summary>
        [NonSerialized] public float speed = 0.0f;

        /// <summary>
        /// Adjacent legs; while any of them is stepping, this leg cannot start a step.
        /// </summary>
        public LegMotor[] nearLegMotors;

        public Transform target;
        public Transform flyTarget;
        /// <summary>
        /// The foot position the IK chain follows. Start detaches it from its parent so body motion
        /// does not drag it along.
        /// </summary>
        public Transform legSnapTarget;
        public Transform groundNode;

        [Header("Foot")]
        public bool lockFootRotationX;

        public bool lockFootRotationY;
        public bool lockFootRotationZ;
        
        public FootCorrectorV2[] footCorrectors;

        /// <summary>
        /// Squared distance from the foot to the ground target. It is measured only while not
        /// stepping, so it stays constant for the whole step.
        /// </summary>
        private float _dist;
        private float _distKf = 1;
        [NonSerialized] public bool movingToTarget;
        private Vector3 _startPosition;
        private float _progress;
        /// <summary>
        /// The target's local position at Start, which is the leg's rest point in this transform's
        /// space. Every raycast origin is built from it.
        /// </summary>
        private Vector3 _rayOriginPosition;
        private bool _targetFound;
        private Quaternion _startGroundNormalQuaternion;
        private Quaternion _targetGroundNormalQuaternion;
        /// <summary>
        /// The groundNode's local Euler angles at Start; locked axes are restored to these values.
        /// </summary>
        private Vector3 _savedAngles;
        private Transform _myTransform;
        private float _sqrRadius;
        private Vector3 _currentDirection;
        private float _currSpeed;

        private void Start()
        {
            _myTransform = transform;
            _sqrRadius = radius * radius;

            if (groundNode != null)
            {
                _targetGroundNormalQuaternion = groundNode.rotation;
                _startGroundNormalQuaternion = _targetGroundNormalQuaternion;
                _savedAngles = groundNode.localEulerAngles;
            }

            legSnapTarget.SetParent(null); // we don't want to it moved by parent
            legSnapTarget.position = target.position;

            _rayOriginPosition = target.localPosition;
            
            // The correctors are initialised with null contexts and a null hit-scan service.
            foreach (FootCorrectorV2 footCorrector in footCorrectors)
            {
                footCorrector.Init(null, null);
            }
        }

        public Vector3 UpdateLeg(float deltaTime, Vector3 direction, bool fly, float currSpeed)
        {
            // Before Start has run there is no cached transform, so the current target position is
            // returned unchanged.
            if (_myTransform == null)
            {
                return target.position;
            }
            // This smooths direction changes. At 60 fps the lerp factor is 1/60 * 5 ≈ 0.083 per
            // frame.
            _currentDirection = Vector3.Lerp(_currentDirection, direction, deltaTime * GroundNodeRotationSpeed);   
            _currSpeed = currSpeed;
            
            if (!fly)
            {
                SnapToGround();
            }
            else
            {
                // In the air there is no ground target: the target is held at the rest point and
                // the ground rotation returns to its initial value.
                _targetFound = false;
                target.position = _myTransform.TransformPoint(_rayOriginPosition);
                _targetGroundNormalQuaternion = _startGroundNormalQuaternion;
            }

            MoveLeg(deltaTime);

            // The IK is solved after the foot has been placed, so the chain reaches this frame's
            // foot position. The correctors run afterwards and adjust the solved pose.
            ik.UpdateSolverExternal();
            
            foreach (FootCorrectorV2 correctorV2 in footCorrectors)
            {
                correctorV2.CustomUpdate(deltaTime);
            }
            
            // LegsController uses this returned point to estimate the ground plane.
            return target.position;
        }

        /// <summary>
        /// Casts from a point that is one radius ahead of the rest point in the smoothed movement
        /// direction, trying four directions in order. The first hit wins.
        /// </summary>
        private void SnapToGround()
        {
            _targetFound = false;
            
            var rayOrigin = _myTransform.TransformPoint(_rayOriginPosition) + _currentDirection * radius;
            // The first cast starts above the origin and points straight down. With the defaults
            // that is 12 * 0.33 = 3.96 units up, and it reaches raycastDist.
            var rayOrigin1 = rayOrigin + Vector3.up * (raycastDist * raycastUpKf);
            
            if (FindGround(rayOrigin1, Vector3.down)) return;
            rayOrigin1 = rayOrigin;
            
            // This cast uses local forward converted to world space.
            var direction = _myTransform.TransformDirection(Vector3.forward);
            
            if (FindGround(rayOrigin1, direction)) return;
            
            // This cast points backward at twice the unit length, tilted slightly down.
            direction = _myTransform.TransformDirection(Vector3.back * 2) + Vector3.down * 0.25f;
            
            if (FindGround(rayOrigin1, direction)) return;
            
            // This cast points from the origin toward this transform, passed through ToLateral,
            // with a downward component added.
            direction = (_myTransform.position - rayOrigin1).ToLateral() + Vector3.down;
            
            if (FindGround(rayOrigin1, direction)) return;

            // If nothing was hit, the target sits at the offset origin and _targetFound stays
            // false, so MoveLeg makes the foot follow flyTarget or the rest point.
            target.position = rayOrigin;
            _targetGroundNormalQuaternion = _startGroundNormalQuaternion;
        }

        /// <summary>
        /// On a hit, this moves the target, marks the ground as found and sets a target rotation
        /// for the ground node that turns its current up direction onto the surface normal.
        /// </summary>
        private bool FindGround(Vector3 origin, Vector3 direction)
        {
            if (GroundCheckUtils.FindGround(origin, direction, raycastDist, out var pos, out var normal))
            {
                target.position = pos;
                _targetFound = true;
                if (groundNode != null)
                {
                    _targetGroundNormalQuaternion = Quaternion.FromToRotation(groundNode.up, normal) * groundNode.rotation;
                }
                return true;
            }

            return false;
        }

        private void MoveLeg(float deltaTime)
        {
            if (groundNode != null)
            {
                groundNode.rotation =
                    Quaternion.Lerp(groundNode.rotation, _targetGroundNormalQuaternion,
                        deltaTime * GroundNodeRotationSpeed);
                Vector3 angles = groundNode.localEulerAngles;

                // After the lerp, the locked axes are forced back to their Start values, so only
                // the unlocked axes follow the slope.
                angles = new Vector3(lockFootRotationX ? _savedAngles.x : angles.x, lockFootRotationY ? _savedAngles.y : angles.y, lockFootRotationZ ? _savedAngles.z : angles.z);
                groundNode.localEulerAngles = angles;
            }

            if (!movingToTarget)
            {
                // Without ground, the foot rides along with flyTarget (or the rest point) every
                // frame.
                if (!_targetFound)
                {
                    legSnapTarget.position = flyTarget != null
                        ? flyTarget.position
                        : _myTransform.TransformPoint(_rayOriginPosition);
                }

                _dist = (target.position - legSnapTarget.position).sqrMagnitude;
                // This is a squared threshold. While moving, a step starts at a distance of 2 *
                // radius or more; while standing, at 0.5 * radius or more. With radius 1, a moving
                // leg steps when the foot is 2 units away, and a standing leg at 0.5.
                var dist = _currSpeed > 0.001f ? _sqrRadius * 4 : _sqrRadius * 0.25f;
                // Checking the neighbours means two adjacent legs never start stepping while one
                // of them is already mid-step.
                if (_targetFound &&
                    _dist >= dist &&
                    !IsNearMoving())
                {
                    StartMoveToTarget();
                }
            }
            else if (movingToTarget)
            {
                // Example with radius 1 and _dist 4: _distKf = 4, so delta = 1.5 * dt * 5 * 4 / 4
                // = 7.5 * dt, and the step takes about 0.13 s. _dist is positive here because a
                // step only starts at a threshold above zero when radius is nonzero.
                float delta = legStepSpeedFactor * deltaTime * speed * _distKf / _dist;
                _progress += delta;
                _progress = Mathf.Clamp01(_progress);

                // The lerp's end point re-reads target each frame, so a target that moves mid-step
                // is tracked. The sine arc lifts the foot by legStepHeight at progress 0.5 and by
                // nothing at either end.
                legSnapTarget.position = Vector3.Lerp(_startPosition, target.position, _progress) +
                                         Vector3.up * (Mathf.Sin(Mathf.PI * _progress) * legStepHeight);

                if (_progress >= 1)
                {
                    movingToTarget = false;
                }
            }
        }

        private bool IsNearMoving()
        {
            foreach (LegMotor legMotor in nearLegMotors)
            {
                if (legMotor.movingToTarget)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The guard stops a step from restarting mid-way. _distKf is at least 1.
        /// </summary>
        private void StartMoveToTarget()
        {
            if (movingToTarget)
            {
                return;
            }

            _distKf = Mathf.Max(_dist / radius, 1f);
            _startPosition = legSnapTarget.position;
            _progress = 0;
            movingToTarget = true;
        }

        /// <summary>
        /// Draws a green wire sphere around the target, then either a line to the rest point or a
        /// red marker at it, then the vertical cast segment. These are drawn from the rest point
        /// without the direction offset that SnapToGround adds.
        /// </summary>
        private void OnDrawGizmos()
        {
            if (target == null)
            {
                return;
            }

            Vector3 position = target.position;
            Gizmos.color = Color.green;
            Gizmos.DrawWireSphere(position, radius);

            if (_myTransform == null)
            {
                return;
            }
            
            Vector3 rayOrigin = _myTransform.TransformPoint(_rayOriginPosition);
            
            if (_targetFound)
            {
                Gizmos.DrawLine(rayOrigin, position);
                Gizmos.DrawCube(rayOrigin, Vector3.one * 0.1f);
                Gizmos.DrawCube(position, Vector3.one * 0.1f);
            }
            else
            {
                Gizmos.color = Color.red;
                Gizmos.DrawSphere(rayOrigin, 0.1f);
            }
            
            var rayOrigin1 = rayOrigin + Vector3.up * raycastDist * raycastUpKf;
            var pos2 = rayOrigin1 + Vector3.down * raycastDist;
            Gizmos.DrawLine(rayOrigin1, pos2);
            
            Gizmos.DrawSphere(rayOrigin1, 0.1f);
            
            Gizmos.DrawSphere(pos2, 0.1f);
        }
        
        /// <summary>
        /// Reuses the existing LegState if there is one; otherwise it allocates a new one and
        /// writes it back through the ref parameter.
        /// </summary>
        public void Store(ClientEntity root, ref IPhysicsPartState state)
        {
            if (state is not LegState stateObj)
            {
                stateObj = new();
                state = stateObj;
            }
            var rootPosition = root.position.value;
            stateObj.legOffset = rootPosition - legSnapTarget.position;
            stateObj.startOffset = rootPosition - _startPosition;
        }

        public void Restore(ClientEntity root, IPhysicsPartState state)
        {
            // Assumes the state came from Store. A null state throws NullReferenceException when
            // its field is read, and any other type throws InvalidCastException.
            var stateObj = (LegState) state;
            var rootPosition = root.position.value;
            legSnapTarget.position = rootPosition - stateObj.legOffset;
            _startPosition = rootPosition - stateObj.startOffset;
        }
    }
}
