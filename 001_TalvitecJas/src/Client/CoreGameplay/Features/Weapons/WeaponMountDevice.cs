/*
 * Drives a weapon mount. Each frame it asks WeaponUtils for the assigned weapon's aim point, turns
 * every configured tower toward it at limited speed, and runs the correctors on child parts when
 * the LOD level is 0 or 1. OnInit must run first, since it caches the client context, owner
 * entity, LOD tracker and rotation limits and builds the hit-scan service the correctors share.
 * SetWeaponEntity, SetAimSettings and LockRotation supply the inputs to the aim query.
 */
using System;
using Talvitec.Jas.Client.CoreGameplay.Ecs.Views.SubViews;
using Talvitec.Jas.Client.CoreGameplay.LegsIK;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Shared.Logging;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Features.Weapons
{
    public class WeaponMountDevice: SubViewBehaviour, IMountDeviceViewController, ISubViewOnInit, ISubViewOnExecute, ISubViewOnActivate, ISubViewOnDeactivate
    {
        private static readonly ILog Log = LogManager.CreateLog<WeaponMountDevice>();

        public WeaponMountPointDirections weaponMountPointDirection;
        
        public Transform target;
        
        public WeaponMountRotationParams[] rotationParams;
        /// <summary>
        /// Filled by hand or through the Fill Correctors context menu, which collects every
        /// BaseCorrector on this object and its children.
        /// </summary>
        public BaseCorrector[] correctors;
        
        private ClientContext _clientContext;
        private ClientEntity _ownerEntity;
        private ClientEntity _mountDeviceEntity;
        private ClientEntity _weaponEntity;
        private IAimSettings _aimSettings;
        private Vector3 _aimPoint;
        private LodLevelTrackerControllerPart _lodLevelTrackerControllerPart;
        
        private bool _lockWeaponRotation;

        private HitScansService _hitScansService;
        
        [ContextMenu("Fill Correctors")]
        private void FillCorrectors()
        {
            correctors = GetComponentsInChildren<BaseCorrector>();
        }
        

        public void OnInit(Contexts contexts, ClientEntity entity)
        {
            _clientContext = contexts.client;
            _ownerEntity = entity;
            // Searches this object and its parents. A missing tracker is only logged, and
            // OnExecute then treats the LOD as 0.
            _lodLevelTrackerControllerPart = GetComponentInParent<LodLevelTrackerControllerPart>();
            if (_lodLevelTrackerControllerPart == null)
                Log.Write(LogLevel.Error, $"Cannot find LodLevelTrackerControllerPart for {gameObject.name}");

            foreach (var rotationParam in rotationParams)
                rotationParam.Init();

            // One hit-scan service per device, with batches of 10 line casts and 10 sphere casts,
            // handed to every corrector.
            _hitScansService = new HitScansService(maxLineCastsBatchSize: 10, maxSphereCastsBatchSize: 10, minCommandsPerJob: 10);
            foreach (var correct in correctors)
                correct.Init(contexts, _hitScansService);
        }

        public void OnExecute(float deltaTime)
        {
            if (_weaponEntity == null)
                return;

            // With no aim point, the towers keep their last rotation and the correctors are
            // skipped this frame.
            if (!TryGetWeaponAimPoint(out var targetPosition))
                return;

            foreach (var rotationParam in rotationParams)
                rotationParam.UpdateState(targetPosition, deltaTime);

            // At LOD level 2 and above the towers still turn but the child corrections freeze.
            var lod = _lodLevelTrackerControllerPart != null ? _lodLevelTrackerControllerPart.LodLevel : 0;
            if (lod > 1)
                return;
            
            foreach (var c in correctors)
                c.CustomUpdate(deltaTime);
        }

        public void OnActivate(ClientEntity entity)
        {
            // Each activation creates a new client entity holding this device; deactivation
            // removes only the component, not the entity.
            _mountDeviceEntity = _clientContext.CreateEntity();
            _mountDeviceEntity.AddWeaponMountDevice(this);
        }

        public void OnDeactivate(ClientEntity entity)
        {
            _mountDeviceEntity.RemoveWeaponMountDevice();
        }

        public void SetAimSettings(IAimSettings aimSettings)
        {
            _aimSettings = aimSettings;
        }

        public void LockRotation(bool lockWeaponRotation)
        {
            _lockWeaponRotation = lockWeaponRotation;
        }

        public void SetWeaponEntity(ClientEntity weaponEntity)
        {
            _weaponEntity = weaponEntity;
        }
        
        private bool TryGetWeaponAimPoint(out Vector3 aimPosition)
        {
            return WeaponUtils.TryGetWeaponAimPoint(
                _clientContext, 
                _weaponEntity, 
                _ownerEntity, 
                _lockWeaponRotation, 
                _aimSettings, 
                out _, 
                out aimPosition);
        }

        private void OnDrawGizmos()
        {
            if (target == null)
                return;
            
            foreach (var param in rotationParams)
            {
                param?.DrawGizmos(target.position);
            }
        }
    }
    
    /// <summary>
    /// One rotating part. The tower turns toward the target, shifted by the offset between tower
    /// and offsetObject, at up to deltaTime * speed degrees per call, and then a FinalIK
    /// RotationLimit clamps the result.
    /// </summary>
    [Serializable]
    public class WeaponMountRotationParams
    {
        private static readonly ILog Log = LogManager.CreateLog<WeaponMountRotationParams>();
        
        public Transform tower;
        public Transform offsetObject;
        public float speed;

        private Vector3 _targetOffset;
        private RootMotion.FinalIK.RotationLimit _rotationLimit;

        public void Init()
        {
            UpdateLimits();
        }

        private void UpdateOffset()
        {
            if (offsetObject == null)
                return;
            
            // Recomputed on every update, so the tower looks along the direction from offsetObject
            // to the target. For example, an offset object 0.5 below the tower raises the look
            // point by 0.5. Without an offset object the offset keeps its last value.
            _targetOffset = tower.position - offsetObject.position;
        }

        private void UpdateLimits()
        {
            _rotationLimit = tower.GetComponent<RootMotion.FinalIK.RotationLimit>();
            if (_rotationLimit == null)
            {
                Log.Write(LogLevel.Error, $"Cannot find rotation limit in {tower.gameObject}!");
                return;
            }

            // Disabled here so the limit is applied only by the explicit Apply call after each
            // rotation.
            _rotationLimit.Disable();
        }

        public void UpdateState(Vector3 targetPosition, float deltaTime)
        {
            UpdateOffset();
            
            var position = tower.position;
            var towerRotation = Quaternion.LookRotation(targetPosition + _targetOffset - position, tower.up);
            // Turns at most deltaTime * speed degrees this call; speed 90 and deltaTime 0.02 allow
            // 1.8 degrees.
            tower.rotation = Quaternion.RotateTowards(tower.rotation, towerRotation, deltaTime * speed);
            // Uses the RotationLimit found in Init. Skipped when Init logged it as missing.
            if (_rotationLimit != null)
                _rotationLimit.Apply();
        }

        public void DrawGizmos(Vector3 targetPosition)
        {
            if (tower == null)
                return;
            
            var towerPosition = tower.position;
            
            // Red shows the tower-to-target line. Green shows tower to offsetObject to target,
            // when an offset object is set.
            Gizmos.color = Color.red;
            Gizmos.DrawLine(towerPosition, targetPosition);

            if (offsetObject == null)
                return;

            var offsetPosition = offsetObject.position;
            Gizmos.color = Color.green;
            Gizmos.DrawLine(towerPosition, offsetPosition);
            Gizmos.DrawLine(offsetPosition, targetPosition);
        }
    }
}
