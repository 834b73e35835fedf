/*
 * Drives the visuals of a projectile: the bullet mesh or its container, a trail particle effect,
 * spin and spawn points. InitializeView turns the visuals on, rebuilds the projectile and muzzle
 * spawn-point lists, and places the object at the entity's position, facing along its velocity.
 * BeginDestroyDelay and PrepareReturnToPool both hide the same visuals and drop the rotation
 * component, which undoes what initialization enabled. Because the class works with a pool,
 * InitializeView clears its spawn-point state each time, so a reused instance does not collect
 * entries from earlier uses. MuzzleSpawnPoint goes through the muzzle points in round-robin order.
 */
using Talvitec.Jas.Shared;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Projectiles;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Shared.Hierarchy;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.Utils;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views
{
    public class BulletViewController : ViewControllerBase, IProjectileViewController, IViewDestroyWithDelay, IPoolView, IVisibilityTrackerView
    {
        private static readonly ILog Log = LogManager.CreateLog<BulletViewController>();
 
        public float destroyDelay;

        public Transform bulletContainer;
        public Transform bullet;
        public ParticleSystem effect;
        public float rotationSpeed;
        
        public Transform[] projectileSpawnPoints;
        public Transform[] muzzleSpawnPoints;
        /// <summary>
        /// Built from muzzleSpawnPoints during InitializeView with the same length. It stays null
        /// until then.
        /// </summary>
        private  MuzzleMountPoint[] _muzzleSpawnPoint;
        /// <summary>
        /// Advanced before each read by MuzzleSpawnPoint.
        /// </summary>
        private int _muzzleIndex;

        private readonly ProjectileSpawnPoints _projectileSpawnPoints = new();

        public GameObject GameObject => transform.gameObject;
        
        public ObjectsPool<IPoolView> Pool { get; set; }
        
        public global::Services.ResourcesStorageService.IResourceHolder ResourceHolder { get; set; }

        public float DestroyDelay => destroyDelay;

        public override void InitializeView(HierarchyLocator hierarchyLocator, Contexts contexts, ClientEntity entity)
        {
            base.InitializeView(hierarchyLocator, contexts, entity);

            // The bullet takes precedence over the container. The container is switched on only
            // when no bullet is assigned, and DisableBulletArtifacts follows the same rule.
            if (bullet != null)
            {
                bullet.gameObject.SetActive(true);
            }
            else
            if (bulletContainer != null)
            {
                bulletContainer.gameObject.SetActive(true);
            }

            if (effect != null)
            {
                var emission = effect.emission;
                emission.enabled = true;
            }

            // Cleared first so that repeated initialization of a pooled instance does not add the
            // same points again.
            _projectileSpawnPoints.Clear();
            foreach (var projectileSpawnPoint in projectileSpawnPoints)
            {
                if (projectileSpawnPoint == null)
                {
                    continue;
                }
                
                // A point counts as restricted when it or one of its children has a restrictions
                // component. Null entries are skipped.
                var restrictions = GetSpawnPointRestrictions(projectileSpawnPoint);
                var point = new ProjectileSpawnPoint(projectileSpawnPoint, restrictions);
                if (restrictions.HasValue)
                {
                    _projectileSpawnPoints.Restricted.Add(point);
                }
                else
                {
                    _projectileSpawnPoints.NotRestricted.Add(point);
                }
            }

            _muzzleSpawnPoint = new MuzzleMountPoint[muzzleSpawnPoints.Length];
            for (var i = 0; i < muzzleSpawnPoints.Length; ++i)
            {
                _muzzleSpawnPoint[i] = new MuzzleMountPoint(muzzleSpawnPoints[i]);
            }

            var t = transform;
            // Places the bullet at the entity's position and turns it to face along the velocity.
            t.position = entity.position.value; 
            t.LookAt(entity.position.value + entity.velocity.value);
        }
 
        public void SetPosition(Vector3 newPosition, bool changeOrientation)
        {
            var t = transform;
            // Turning before the move makes the bullet face from its old position toward the new
            // one, that is, along its path of travel.
            if (changeOrientation)
            {
                t.LookAt(newPosition);
            }

            t.position = newPosition;
        }

        public void Restart() { }

        public void BeginDestroyDelay()
        {
           DisableBulletArtifacts();
        }

        public void PrepareReturnToPool()
        {
            DisableBulletArtifacts();
        } 
        
        /// <summary>
        /// Mirrors the activation in InitializeView. The pattern check also handles a null Entity
        /// before the rotation component is removed.
        /// </summary>
        private void DisableBulletArtifacts()
        {
            if (bullet != null)
            {
                bullet.gameObject.SetActive(false);
            }
            else
            if (bulletContainer != null)
            {
                bulletContainer.gameObject.SetActive(false);
            }

            if(effect != null)
            {
                var emission = effect.emission;
                emission.enabled = false;
            }

            if(Entity is { hasProjectileRotation: true } )
            {
                Entity.RemoveProjectileRotation();
            }
        }

        public override void DestroyView()
        {
            Destroy(transform.gameObject);
        }


        public ProjectileSpawnPoints ProjectileSpawnPoints => _projectileSpawnPoints;

        public MuzzleMountPoint MuzzleSpawnPoint
        {
            get 
            {
                // The index grows before it is read, so with three points the calls return indices
                // 1, 2, 0, 1 and so on.
                _muzzleIndex++;
                if (_muzzleIndex >= muzzleSpawnPoints.Length)
                {
                    _muzzleIndex = 0;
                }

                // With an empty array the wrap leaves the index at 0, which fails this check, so a
                // warning is logged and null is returned.
                if (_muzzleIndex >= _muzzleSpawnPoint.Length)
                {
                    Log.Warn($"Muzzle spawn point not found (bullet={gameObject.name},{$"index={_muzzleIndex})"}");
                    return null;
                }
                
                return _muzzleSpawnPoint[_muzzleIndex];
            }
        }
        Transform IVisibilityTrackerView.Pivot => transform;
        public override void SetActive(bool state)
        {
            gameObject.SetActive(state);
        }

        public override bool IsActive => gameObject.activeSelf;

        public void EmbedToEntity(Contexts contexts, ClientEntity entity)
        {
            EmbedRotation(entity);
        }

        public void DetachFromEntity(ClientEntity entity)
        {
            if (entity.hasProjectileRotation)
            {
                entity.RemoveProjectileRotation();
            }
        }

        private void EmbedRotation(ClientEntity entity)
        {
            // Spin is added only when there is a container to rotate and the speed is not within
            // 0.01 of zero.
            if (bulletContainer == null || rotationSpeed.AlmostZero(0.01f))
            {
                return;
            }

            entity.ReplaceProjectileRotation(bulletContainer, rotationSpeed);
        }
        
        private static Maybe<IProjectileSpawnPointRestrictions> GetSpawnPointRestrictions(Transform spawnPointTransform)
        {
            // The transform itself is checked first, and its children are searched only when that
            // finds nothing.
            var restrictions = spawnPointTransform.GetComponent<IProjectileSpawnPointRestrictions>() ??
                               spawnPointTransform
                                   .GetComponentInChildren<IProjectileSpawnPointRestrictions>();
            return restrictions != null
                ? Maybe<IProjectileSpawnPointRestrictions>.Some(restrictions)
                : Maybe<IProjectileSpawnPointRestrictions>.None;
        }
    }
}
