/*
 * A corrector that, at LOD 0 only, turns its transform to face target with the root's up (or its
 * own) as the up vector, then adds the fixed Euler offset angleOffset. Init must run before
 * CustomUpdate, because it caches the offset rotation and the up source.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.LegsIK
{
    [ExecuteInEditMode]
    public class LookAtCorrector : BaseCorrector, ICorrectorLodLevel
    {
        private const int MaxLodLevel = 0;
        public Transform target;
        public Vector3 angleOffset;
        public Transform root;
        public bool enableEditorUpdate;

        private Transform _myTransform;
        private Quaternion _addQuaternion;
        private int _lodLevel;
        private Transform _root;

        public override int Priority => 5;
        
        public override void Init(Contexts contexts, HitScansService hitScansService)
        {
            _myTransform = transform;
            // Converted once here; later edits to angleOffset need another Init.
            _addQuaternion = Quaternion.Euler(angleOffset);
            _root = root != null ? root : _myTransform;
        }

        public override void CustomUpdate(float deltaTime)
        {
            // Any level above 0 skips the update and leaves the rotation untouched.
            if (_lodLevel > MaxLodLevel)
            {
                return;
            }
            
            _myTransform.LookAt(target, _root.up);
            _myTransform.rotation *= _addQuaternion;
        }

        public void SetLodLevel(int lodLevel)
        {
            _lodLevel = lodLevel;
        }
    }
}
