/*
 * Drives a laser beam effect tied to a weapon. On embed it hides the beam, finds the weapon entity
 * through the effect's virtual parent, and registers itself as both a process and an
 * after-process. Handle schedules a raycast forward up to the weapon's custom range, with at most
 * one outstanding. AfterHandle reads that raycast, aims at the weapon's aim point, and grows the
 * beam toward the nearest of obstacle, aim point and range. Both end once the weapon entity is
 * gone, and the raycast service is static and shared by every instance.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.VisualEffects
{
    public class VfxLaserBeamControllerPart : MonoBehaviour, IViewControllerPart, IProcessAfterHandler, IProcessHandler
    {
        private static readonly Symbol ProcessName = Symbol.ValueOf("Process." + nameof(VfxLaserBeamControllerPart));
        /// <summary>
        /// The beam end and the hit marker sit this far short of the scaled tip.
        /// </summary>
        private const float OffsetRange = 0.2f;
        private const int LineRendererPointIndex = 1;
        private const int HitScanLineCount = 10;
        private const int HitScanSphereCount = 1;
        private const int HitScanCommandsPerJob = 10;
        private const int ObstacleMask = 1409;

        [SerializeField] private LineRenderer lineRenderer;
        [SerializeField] private Transform scalableObject;
        [SerializeField] private float scaleBase = 10f;
        [SerializeField] private float scaleSpeed = 50f;

        [SerializeField] private Transform hitTransform;
        [SerializeField] private GameObject group;
        [SerializeField] private float resetTimer = 0.5f;
        [Header("Sync Shooting")] [SerializeField]
        private bool isSyncWithShooting;

        [SerializeField] private bool isInstantRemoveFx;

        private Contexts _contexts;
        private ClientEntity _laserEntity;
        private CcgEntityId _parentEntityId;
        private ClientEntity _executeEntity;
        private ClientEntity _executeAfterEntity;
        private float _maxDistance;
        private Transform _myTransform;

        /// <summary>
        /// Created on the first embed and shared by all instances.
        /// </summary>
        private static HitScansService _hitScansService;
        private HitScanHandle _hitScanHandle;
        private Vector3 _groundPoint;
        private bool _obstacleFound;
        /// <summary>
        /// True from the moment a raycast is scheduled until CheckObstacle reads a completed result
        /// or DetachFromEntity releases it.
        /// </summary>
        private bool _requested;
        private bool _activated;

        public void EmbedToEntity(Contexts contexts, ClientEntity entity)
        {
            _contexts = contexts;
            _laserEntity = entity;
            _myTransform = transform;

            // The beam starts hidden with zero length, so it appears on the first AfterHandle and
            // grows from nothing.
            group.SetActive(false);
            _activated = false;
            scalableObject.localScale = new Vector3(1f, 1f, 0f);

            if (_hitScansService == null)
            {
                _hitScansService = new HitScansService(HitScanLineCount, HitScanSphereCount, HitScanCommandsPerJob);
            }

            InitWeapon();
        }

        /// <summary>
        /// Returns silently if there is no IVfxView, no virtual parent, or no view controller above
        /// it. In that case no process entities are created and Handle and AfterHandle never run.
        /// </summary>
        private void InitWeapon()
        {
            var vfxView = GetComponent<IVfxView>();
            if (vfxView == null)
            {
                return;
            }

            var virtualParent = vfxView.VirtualParent;
            if (virtualParent == null)
            {
                return;
            }

            var parentController = virtualParent.GetComponentInParent<IViewController>();
            if (parentController == null)
            {
                return;
            }

            var weaponBalance = parentController.Entity.weaponBalance;
            _maxDistance = weaponBalance.customRange;
            _parentEntityId = parentController.Entity.entityIdentity.value;

            // Two entities are used because each one carries a single process component.
            _executeAfterEntity = _contexts.client.CreateEntity();
            _executeAfterEntity.AddProcessAfter(ProcessName, this);

            _executeEntity = _contexts.client.CreateEntity();
            _executeEntity.AddProcess(ProcessName, this);
        }

        public void DetachFromEntity(ClientEntity entity)
        {
            // The null checks cover the case where InitWeapon returned early and never created
            // these entities.
            if (_executeEntity?.hasProcess == true)
            {
                _executeEntity.RemoveProcess();
            }

            if (_executeAfterEntity?.hasProcessAfter == true)
            {
                _executeAfterEntity.RemoveProcessAfter();
            }

            // A raycast scheduled by Handle but not yet read still holds a handle. It is released
            // here.
            if (_requested)
            {
                _hitScansService.ExecuteScheduledCastsAsync();
                _hitScanHandle.Complete();
                _hitScanHandle.Release();
                _requested = false;
            }
        }

        public ProcessState AfterHandle(Contexts contexts, Entitas.IEntity process, float deltaTime)
        {
            // Returning Terminate once the weapon entity no longer exists ends this after-process.
            var weapon = contexts.client.GetEntityWithEntityIdentity(_parentEntityId);

            if (weapon == null)
            {
                return ProcessState.Terminate;
            }

            UpdateLaserSize(weapon, deltaTime);

            return ProcessState.Continue;
        }

        public ProcessState Handle(Contexts contexts, Entitas.IEntity process, float deltaTime)
        {
            // Ends the process when the weapon is gone. Otherwise it queues the next raycast,
            // which AfterHandle reads.
            if (contexts.client.GetEntityWithEntityIdentity(_parentEntityId) == null)
            {
                return ProcessState.Terminate;
            }

            RequestCheckObstacle();

            if (isSyncWithShooting)
            {
                UpdateSyncShooting(contexts);
            }

            return ProcessState.Continue;
        }

        private void UpdateSyncShooting(Contexts contexts)
        {
            var parent = contexts.client.GetEntityWithEntityIdentity(_parentEntityId);
            if (parent == null)
            {
                return;
            }

            // While the weapon fires, DestroyAfter(resetTimer) is requested on every frame. Once
            // firing stops, the laser entity is destroyed at once if isInstantRemoveFx is set;
            // otherwise no further call is made.
            if (IsShooting(parent))
            {
                _laserEntity.DestroyAfter(resetTimer);
            }
            else if (isInstantRemoveFx)
            {
                _laserEntity.DestroyImmediately();
            }
        }

        private bool IsShooting(ClientEntity parent)
        {
            // Firing counts only when the clip is not reloading, no shot delay is active, and the
            // entity reports that it is shooting.
            return !parent.isWeaponClipReloading
                   && !parent.hasShotDelay
                   && parent.IsShooting();
        }

        private void UpdateLaserSize(ClientEntity weapon, float deltaTime)
        {
            // The length starts at the weapon range and is shortened by an obstacle hit and by the
            // aim point distance. For example, with a range of 100, an obstacle 40 away and an aim
            // point 60 away, the length is 40.
            var hasAimPoint = weapon.hasAimPoint;
            var distance = _maxDistance;

            CheckObstacle();

            if (_obstacleFound)
            {
                distance = (_myTransform.position - _groundPoint).magnitude;
            }

            if (hasAimPoint)
            {
                var aimPoint = weapon.aimPoint.value;
                _myTransform.LookAt(aimPoint);
                distance = Mathf.Min(distance, (_myTransform.position - aimPoint).magnitude);
            }
            else
            {
                // Without an aim point, this LookAt keeps the current facing.
                _myTransform.LookAt(_myTransform.position + _myTransform.forward);
            }

            if (!_activated)
            {
                group.SetActive(true);
                _activated = true;
            }
            
            var scale = scalableObject.localScale.z;
            var newScale = distance / scaleBase;
            // The beam shrinks at once but grows by at most deltaTime × scaleSpeed per frame. With
            // scaleBase 10 and a length of 40, the target is 4; from 1, with deltaTime 0.02 and
            // speed 50, it moves to 2.
            scale = scale > newScale ? newScale : Mathf.MoveTowards(scale, newScale, deltaTime * scaleSpeed);
            scalableObject.localScale = new Vector3(1f, 1f, scale);

            // With a scale of 4 and a scaleBase of 10, the end point is 40 − 0.2 = 39.8 units
            // along local forward.
            var newPosition = Vector3.forward * (scale * scaleBase - OffsetRange);
            lineRenderer.SetPosition(LineRendererPointIndex, newPosition);
            hitTransform.localPosition = newPosition;
            // The hit marker shows only once the beam has reached its target length.
            hitTransform.gameObject.SetActive((scale >= newScale));
        }

        private void RequestCheckObstacle()
        {
            // No new raycast is scheduled while one is still unread, so results are used in
            // request order.
            if (_requested)
            {
                return;
            }

            _requested = true;
            _hitScanHandle = _hitScansService.ScheduleRaycast(_myTransform.position, _myTransform.forward,
                _maxDistance,
                ObstacleMask);
        }

        /// <summary>
        /// Starts the scheduled casts and reads the result if it is complete. An incomplete result
        /// leaves _obstacleFound false for this frame and keeps _requested set, so the beam uses
        /// the aim point or the range. The handle is released on both the hit and the no-hit path.
        /// </summary>
        private void CheckObstacle()
        {
            _hitScansService.ExecuteScheduledCastsAsync();
            _obstacleFound = false;
            RaycastHit hit = default;
            if (!_hitScanHandle.Complete())
            {
                return;
            }

            _requested = false;
            _hitScanHandle.GetHit(ref hit);
            if (hit.collider == null)
            {
                _hitScanHandle.Release();
                return;
            }

            _obstacleFound = true;
            _groundPoint = hit.point;
            _hitScanHandle.Release();
        }
    }
}
