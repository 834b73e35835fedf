/*
 * Keeps a bone aimed at target while preserving the rotational offset the bone had at Init. Init
 * records that offset relative to a pure look rotation, and each update at LOD 0 re-aims the bone
 * and reapplies the offset. An optional RotationLimit on the same transform then constrains the
 * result. The body transform (or this one) is rotated, and root supplies the up vector.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.Logging;
using RootMotion.FinalIK;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.LegsIK
{
    [ExecuteInEditMode]
    public class LookAtCorrectorV2 : BaseCorrector, ICorrectorLodLevel
    {
        private static readonly ILog Log = LogManager.CreateLog<LookAtCorrectorV2>();
        private const int MaxLodLevel = 0;
        public Transform body;
        public Transform target;
        public Transform root;

        private Transform _myTransform;
        private int _lodLevel;
        private Transform _root;
        private Quaternion _diffRotation;
        private RotationLimit _rotationLimit;
        private bool _useLimit;
        private Contexts _contexts;
        private HitScansService _hitScansService;

        public override int Priority => 5;
        
        public override void Init(Contexts contexts, HitScansService hitScansService)
        {
            _contexts = contexts;
            _hitScansService = hitScansService;
            _myTransform = body != null ? body : transform;
            _root = root != null ? root : _myTransform;
            // Aiming a transform at itself would give a zero look direction, so this case is
            // logged.
            if (target == _myTransform)
            {
                Log.Error($"Foot target and body are equal in {gameObject.name}");
            }
            _rotationLimit = _myTransform.GetComponent<RotationLimit>();
            _useLimit = _rotationLimit != null;
            if (_useLimit)
            {
                _rotationLimit.Init();
            }

            CalcDiffRotation();
        }

        private void CalcDiffRotation()
        {
            Quaternion lookRotation = Quaternion.LookRotation(target.position - _myTransform.position);
            Quaternion current = _myTransform.rotation;
            // Chosen so that lookRotation * _diffRotation reproduces the rotation the bone had at
            // Init.
            _diffRotation = Quaternion.Inverse(lookRotation) * current;
        }

        public override void CustomUpdate(float deltaTime)
        {
            if (_lodLevel > MaxLodLevel)
            {
                return;
            }
            
            LookAtTarget();
        }

        private void LookAtTarget()
        {
            _myTransform.LookAt(target, _root.up);
            // The stored difference is applied to the local rotation after LookAt.
            Quaternion lookRotation = _myTransform.localRotation * _diffRotation;
            _myTransform.localRotation = lookRotation;
            if (_useLimit)
            {
                // The limit is applied last, so it constrains the final rotation.
                _rotationLimit.Apply();
            }
        }

        public void SetLodLevel(int lodLevel)
        {
            _lodLevel = lodLevel;
        }
    }
}
