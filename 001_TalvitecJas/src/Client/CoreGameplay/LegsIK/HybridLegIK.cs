/*
 * Drives a single leg's CCD IK target from an animator float and ground raycasts. UpdateLeg reads
 * the snap value and scans for ground. It then blends the solver's IKPositionWeight and target
 * between the check transform and the ground hit, and fires stepOnGround or stepOffGround when the
 * planted state changes. UpdateIK then runs the solver and the correctors with that weight and
 * refreshes outOfCheck. SaveRotations captures bone rotations that RestoreRotations later blends
 * back in proportion to the weight. LOD level cuts solver iterations and fades IK out above 1, and
 * as a physics part the leg shifts its cached world positions by the root's movement between Store
 * and Restore. Init must run before any of these.
 */
using System;
using Talvitec.Jas.Client.Utils;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.Utils;
using RootMotion.FinalIK;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.LegsIK
{
    public class HybridLegIK : MonoBehaviour, IPhysicsPart
    {
        private const string CorrectorsRoot = "Correctors";
        private const string CorrectorPrefix = "corrector_";
        private const int MaxLodLevel = 1;
        /// <summary>
        /// Frames for which a detected high step keeps legUnderGround true after the last scan that
        /// confirmed it.
        /// </summary>
        private const int UnderGroundCountFrames = 5;
        
        /// <summary>
        /// Weight fade rate per second in a jump; from 1 it takes 1.25 s to reach zero.
        /// </summary>
        private const float StopIKSpeedInJump = 0.8f;
        private const float StopIKSpeed = 10;
        private const float StartIKSpeed = 20;
        private const float StartIKOnLegUnderGroundSpeed = 100;
        private const float ReturnTargetSpeedInJump = 6f;
        private const float FindGroundDistanceMul = 1.5f;
        /// <summary>
        /// Animator snap value at or above which the foot wants to plant.
        /// </summary>
        private const float SnapActivationBorder = 0.8f;
        /// <summary>
        /// Lower snap value from which a rising curve may trigger the high-ground path; also the
        /// gizmo sphere radius.
        /// </summary>
        private const float UnderGroundActivationBorder = 0.1f;
        
        public string animationSnapParam;
        public CCDIK ik;
        public Transform checkTransform;
        public Transform normalPositionTransform;
        public BaseCorrector[] correctors;
        public float maxDistance = 1f;
        /// <summary>
        /// Lateral distance from the normal position at which outOfCheck becomes true; squared once
        /// in Init.
        /// </summary>
        public float outOfCheckDistance = 1.73f;
        /// <summary>
        /// Height above the check point that a ground hit must exceed to count as the leg being
        /// under ground.
        /// </summary>
        public float highGroundBorder = 0.3f;

        public bool log;
        public Action<GameObject, Vector3> stepOnGround;
        public Action<GameObject, Vector3> stepOffGround;

        private bool _forceDisableSnap;
        private Vector3 _lastPosition;
        private Vector3 _solverStartPosition;
        private Vector3 _solverEndPosition;
        private Quaternion _targetGroundNormalQuaternion;
        private bool _init;
        private bool _lastSnap;
        private float _lastSnapValue;
        private int _ikIterationCount;
        private Transform _myTransform;
        private Animator _animator;
        private int _animationSnapParamIndex;
        private float _sqrOutOfCheckDistance;
        private Quaternion[] _savedBoneRotations;
        private bool _enableOutOfCheck;
        [NonSerialized] 
        public bool outOfCheck;
        /// <summary>
        /// Starts at -1 so the first SetLodLevel call always applies.
        /// </summary>
        private int _lastLodLevel = -1;
        private Vector3 _storedPosition;
        private bool _savedRotations;
        private bool _jump;
        private int _legUnderGroundFrameCount;
        private HitScansService _hitScansService;

        /// <summary>
        /// Runs once; the target is unparented so it stays fixed in world space while the leg
        /// moves. The saved rotation array has one slot fewer than the bones, so the last bone is
        /// never saved or restored.
        /// </summary>
        public void Init(Animator animator, Contexts contexts)
        {
            if (_init)
            {
                return;
            }

            _animator = animator;
            _animationSnapParamIndex = Animator.StringToHash(animationSnapParam); 
            ik.solver.target.SetParent(null);
            _ikIterationCount = ik.solver.maxIterations;
            ik.Init();
            _savedBoneRotations = new Quaternion[ik.solver.bones.Length - 1];
            SaveRotations();
            _myTransform = transform;
            _lastPosition = checkTransform.position;
            _sqrOutOfCheckDistance = outOfCheckDistance * outOfCheckDistance;
            // One scan service shared by all correctors of this leg.
            _hitScansService = new HitScansService(10, 10, 10);
            
            foreach (BaseCorrector corrector in correctors)
            {
                corrector.Init(contexts, _hitScansService);
            }

            _init = true;
        }

        /// <summary>
        /// The target was unparented in Init, so it is not destroyed with this object and must be
        /// destroyed here.
        /// </summary>
        private void OnDestroy()
        {
            if (ik == null || ik.solver.target == null)
            {
                return;
            }
            
            Destroy(ik.solver.target.gameObject);
        }

        public void UpdateIK(float deltaTime)
        {
            // Above MaxLodLevel the solver does not run, but outOfCheck is still refreshed.
            if (_lastLodLevel > MaxLodLevel)
            {
                UpdateOutOfCheck();
                return;
            }
            
            if (ik.solver.IKPositionWeight <= 0)
            {
                return;
            }
            
            // The solver runs only here, after UpdateLeg has set the weight and the target.
            ik.UpdateSolverExternal();
            float progress = ik.solver.IKPositionWeight;
            Log($"ProgressIK = {progress}");
            foreach (BaseCorrector corrector in correctors)
            {
                // Correctors that track progress get the current weight before their update.
                if (corrector is IProgressIK progressCorrector)
                {
                    progressCorrector.SetProgress(progress);
                }

                corrector.CustomUpdate(deltaTime);
            }
            
            UpdateOutOfCheck();
        }

        public void UpdateLeg(float deltaTime, bool jump, float allSpeed)
        {
            _jump = jump;
            
            if (_lastLodLevel > MaxLodLevel)
            {
                if (ik.solver.IKPositionWeight > 0)
                {
                    Log("Out of LOD level");
                    // At StopIKSpeed 10 per second, a weight of 1 reaches zero in 0.1 s.
                    ik.solver.IKPositionWeight = Mathf.MoveTowards(ik.solver.IKPositionWeight, 0, deltaTime * StopIKSpeed);
                }

                _lastSnap = false;
                
                return;
            }
            
            var currentCheckPosition = checkTransform.position;
            
            // Weight drops to zero at once, while _lastSnap keeps its value, so no stepOffGround
            // fires here.
            if (_forceDisableSnap)
            {
                ik.solver.IKPositionWeight = 0;
                _lastPosition = currentCheckPosition;
                Log("Force disabled");
                return;
            }

            if (jump)
            {
                if (ik.solver.IKPositionWeight > 0)
                {
                    // In a jump the target drifts back to the foot at 6 units per second while the
                    // weight fades slowly.
                    ik.solver.target.position = Vector3.MoveTowards(ik.solver.target.position, currentCheckPosition, deltaTime * ReturnTargetSpeedInJump);
                }
                ik.solver.IKPositionWeight = Mathf.MoveTowards(ik.solver.IKPositionWeight, 0, deltaTime * StopIKSpeedInJump);
                Log("MoveTowards 0 from jump");
                _lastSnap = false;
                return;
            }
            
            
            var currentSnapValue = _animator.GetFloat(_animationSnapParamIndex);

            bool desiredSnap = currentSnapValue >= SnapActivationBorder;
            
            bool groundFound = FindGround(allSpeed, out Vector3 hitPosition);
            
            // The && short-circuits, so the under-ground frame counter only changes while the snap
            // value is at least 0.1 and not falling.
            bool legUnderGround = currentSnapValue >= UnderGroundActivationBorder && currentSnapValue >= _lastSnapValue && UpdateLegUnderGround(groundFound, hitPosition.y);

            bool desiredSnapMade = desiredSnap || legUnderGround;
            
            if (desiredSnapMade)
            {
                // Planting starts: the target will move from the foot's position to the ground
                // hit. If the ground is higher, the start is raised to it, so the target moves
                // only horizontally.
                if (!_lastSnap && (groundFound || legUnderGround))
                {
                    if (!_lastSnap)
                    {
                        stepOnGround?.Invoke(checkTransform.gameObject, hitPosition); 
                    }
                    _solverStartPosition = currentCheckPosition; 
                    _solverEndPosition = hitPosition;
                    if (_solverEndPosition.y > _solverStartPosition.y)
                    {
                        _solverStartPosition.y = _solverEndPosition.y;
                    }
                    

                    ik.solver.target.position = currentCheckPosition;
                    _lastSnap = true;

                    if (legUnderGround)
                    {
                        // With a factor of 100 × deltaTime, a 60 fps frame gives t = 1.67, which
                        // Mathf.Lerp clamps to 1, so the weight reaches 1 at once.
                        ik.solver.IKPositionWeight =
                            Mathf.Lerp(ik.solver.IKPositionWeight, 1f, StartIKOnLegUnderGroundSpeed * deltaTime);
                        Log("high ground");
                    }
                }
                if (_lastSnap)
                {
                    Log("Lerp 1 from LastSnap");
                    // At 60 fps t ≈ 0.33, so the weight goes 0 → 0.33 → 0.56 → …, snapping to 1 at
                    // 0.98; the target follows the weight along the start to end line.
                    float weight = Mathf.Lerp(ik.solver.IKPositionWeight, 1f, deltaTime * StartIKSpeed);
                    if (weight >= 0.98f)
                    {
                        weight = 1;
                    }

                    ik.solver.IKPositionWeight = weight;
                    ik.solver.target.position = Vector3.Lerp(_solverStartPosition, _solverEndPosition, ik.solver.IKPositionWeight);
                }
                else
                {
                    ik.solver.IKPositionWeight = Mathf.Lerp(ik.solver.IKPositionWeight, 0, deltaTime * StopIKSpeed);
                    Log("Lerp 0 from !LastSnap");
                }
            }
            else
            {
                Log("Lerp 0");
                ik.solver.IKPositionWeight = Mathf.Lerp(ik.solver.IKPositionWeight, 0, deltaTime * StopIKSpeed);
                // Fires once, on the frame the foot leaves the planted state.
                if (_lastSnap)
                {
                    stepOffGround?.Invoke(checkTransform.gameObject, checkTransform.position);
                }

                _lastSnap = false;
            }

            _lastPosition = currentCheckPosition;
            _lastSnapValue = currentSnapValue;
        }

        /// <summary>
        /// Resets the counter to 5 when the ground is more than highGroundBorder above the check
        /// point and the foot is not planted yet or the ground is higher than the current end. It
        /// returns true while the counter is positive and uses up one frame per call, so a refresh
        /// keeps it true for five calls.
        /// </summary>
        private bool UpdateLegUnderGround(bool groundFound, float hitPositionY)
        {
            var currentCheckPosition = checkTransform.position;
            
            if (groundFound && hitPositionY > currentCheckPosition.y + highGroundBorder)
            {
                if (!_lastSnap || _solverEndPosition.y < hitPositionY)
                {
                    _legUnderGroundFrameCount = UnderGroundCountFrames;
                }
            }

            if (_legUnderGroundFrameCount <= 0)
            {
                return false;
            }

            _legUnderGroundFrameCount--;
            return true;
        }

        /// <summary>
        /// Compares only lateral distance, against the squared threshold, so no square root is
        /// needed.
        /// </summary>
        private void UpdateOutOfCheck()
        {
            if (!_enableOutOfCheck)
            {
                return;
            }
            var currentCheckPosition = checkTransform.position;
            Vector3 normalPointLateral = normalPositionTransform.position.ToLateral();
            Vector3 currentCheckPositionLateral = currentCheckPosition.ToLateral();
            outOfCheck = (normalPointLateral - currentCheckPositionLateral).sqrMagnitude >= _sqrOutOfCheckDistance;
        }

        /// <summary>
        /// LOD 0 uses full iterations and LOD 1 half with a minimum of 2, e.g. 10 → 5 and 3 → 2.
        /// Higher levels zero the weight and use 2. Each corrector must implement
        /// ICorrectorLodLevel, otherwise the as-cast yields null and the call throws.
        /// </summary>
        public void SetLodLevel(int lodLevel)
        {
            if (_lastLodLevel == lodLevel)
            {
                return;
            }

            _lastLodLevel = lodLevel;
            
            switch (lodLevel)
            {
                case 0:
                    ik.solver.maxIterations = _ikIterationCount;
                    break;
                case 1:
                    ik.solver.maxIterations = Mathf.Max(_ikIterationCount / 2, 2);
                    break;
                case 2:
                    ik.solver.IKPositionWeight = 0;
                    ik.solver.maxIterations = 2;
                    break;
                default:
                    ik.solver.IKPositionWeight = 0;
                    ik.solver.maxIterations = 2;
                    break;
            }

            foreach (BaseCorrector corrector in correctors)
            {
                (corrector as ICorrectorLodLevel).SetLodLevel(lodLevel);
            }
        }

        /// <summary>
        /// Scans from the check point while moving faster than 0.01, otherwise from the normal
        /// position. A vertical ray starts half maxDistance above. On a miss, three slanted rays
        /// follow, aimed 2 units back, 2 units forward, or at the root, each ending 1 unit lower,
        /// at 1.5× their length, e.g. √5 ≈ 2.24 gives 3.35.
        /// </summary>
        private bool FindGround(float allSpeed, out Vector3 hitPosition)
        {
            _enableOutOfCheck = true;
            Vector3 firstScanPosition = allSpeed > 0.01f ? checkTransform.position : normalPositionTransform.position;
            
            var position = firstScanPosition + Vector3.up * (maxDistance * 0.5f);
            var direction = Vector3.down;
            var distance = maxDistance;
            
            if (GroundCheckUtils.FindGround(position, direction, distance, out hitPosition, out Vector3 hitNormal))
            {
                return true;
            }

            // Out-of-check is only trusted when the vertical ray hit.
            _enableOutOfCheck = false;
            
            position = firstScanPosition;
            direction = firstScanPosition + _myTransform.TransformDirection(Vector3.back * 2) + Vector3.down - position;
            distance = direction.magnitude * FindGroundDistanceMul;
            direction.Normalize();
            
            if (GroundCheckUtils.FindGround(position, direction, distance, out hitPosition, out hitNormal))
            {
                return true;
            }
            
            direction = firstScanPosition + _myTransform.TransformDirection(Vector3.forward * 2) + Vector3.down - position;
            distance = direction.magnitude * FindGroundDistanceMul;
            direction.Normalize();
            
            if (GroundCheckUtils.FindGround(position, direction, distance, out hitPosition, out hitNormal))
            {
                return true;
            }
            
            direction = _myTransform.position + Vector3.down - position;
            distance = direction.magnitude * FindGroundDistanceMul;
            direction.Normalize();
            
            return GroundCheckUtils.FindGround(position, direction, distance, out hitPosition, out hitNormal);
        }
        
        /// <summary>
        /// Skipped above MaxLodLevel or in a jump; the flag lets RestoreRotations apply one save
        /// only once.
        /// </summary>
        public void SaveRotations()
        {
            if (_lastLodLevel > MaxLodLevel || _jump)
            {
                return;
            }

            for (int i = 0; i < _savedBoneRotations.Length; i++)
            {
                _savedBoneRotations[i] = ik.solver.bones[i].transform.localRotation;
            }

            _savedRotations = true;
        }

        public void RestoreRotations()
        {
            if (_lastLodLevel > MaxLodLevel || _jump || !_savedRotations)
            {
                return;
            }

            _savedRotations = false;

            float weight = ik.solver.IKPositionWeight;
            if (weight <= 0)
            {
                return;
            }

            // At 0.98 or more the saved rotations are copied; below that they are blended by
            // weight, e.g. 0.5 goes halfway.
            if (weight >= 0.98f)
            {
                for (int i = 0; i < _savedBoneRotations.Length; i++)
                {
                    ik.solver.bones[i].transform.localRotation = _savedBoneRotations[i];
                }

                return;
            }
            

            for (int i = 0; i < _savedBoneRotations.Length; i++)
            {
                ik.solver.bones[i].transform.localRotation = Quaternion.Lerp(ik.solver.bones[i].transform.localRotation, _savedBoneRotations[i], weight);
            }
        }

        public void SetForceDisableSnap(bool value)
        {
            _forceDisableSnap = value;
        }

        private void OnDrawGizmos()
        {
            if (checkTransform == null || ik == null || ik.solver.target == null)
            {
                return;
            }

            Gizmos.color = _lastSnap ? Color.green : Color.red;
            var position = checkTransform.position;
            Gizmos.DrawCube(position, Vector3.one * 0.05f);
            Gizmos.DrawCube(_solverEndPosition, Vector3.one * 0.05f);
            Gizmos.DrawLine(position + Vector3.up * maxDistance * 0.5f, position + Vector3.down * maxDistance * 0.5f);
            Gizmos.DrawSphere(ik.solver.target.position, UnderGroundActivationBorder);
        }
        
        
        /// <summary>
        /// Keeps no state object; it only remembers the root position for Restore.
        /// </summary>
        void IPhysicsPart.Store(ClientEntity root, ref IPhysicsPartState state)
        {
            _storedPosition = root.position.value;
        }

        void IPhysicsPart.Restore(ClientEntity root, IPhysicsPartState state)
        {
            RestorePosition(root.position.value);
        }

        /// <summary>
        /// Shifts every cached world position by the root's displacement since Store, ignoring an
        /// almost-zero difference. Updating _storedPosition keeps a repeated restore from applying
        /// the same shift twice.
        /// </summary>
        private void RestorePosition(Vector3 rootPosition)
        {
            var difference = rootPosition - _storedPosition;
            if (difference.IsAlmostZero(0.01f))
            {
                    return;
            }
            _storedPosition = rootPosition;
            _lastPosition += difference;
            _solverStartPosition += difference;
            _solverEndPosition += difference;
            ik.solver.target.position += difference;
        }

        /// <summary>
        /// The body is empty, so Log calls only build their strings.
        /// </summary>
        private void Log(string logText)
        {
        }


    }
}
