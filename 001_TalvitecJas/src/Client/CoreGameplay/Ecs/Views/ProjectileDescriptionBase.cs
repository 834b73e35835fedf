/*
 * Builds client-side projectile entities from a weapon's balance data and the Unity components on
 * this GameObject, and spawns the matching muzzle effect. CreateProjectile adds identity,
 * ownership, hit, damage, lifecycle and volume components. It then passes a ProjectileModel to the
 * subclass hooks SetVelocity, SetMaxPredictionTime and SetTrajectory, and afterwards clamps the
 * shot angle and applies random stray and optional spawn randomization. Lookups on this object are
 * made once, on first use, and cached in Lazy fields for the life of the instance.
 * CreateProjectileLifeCycle separately turns the inspector fields controlKind and lifeCycleValue
 * into a lifecycle object.
 */
using System;
using Talvitec.Jas.Client.CoreGameplay.Ecs.Views.Projectiles;
using Talvitec.Jas.Client.CoreGameplay.Features.Weapons;
using Talvitec.Jas.Client.VFX;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Shared.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Hits;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Projectiles;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Trajectories;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.Exceptions;
using Talvitec.Jas.Shared.Utils;
using Talvitec.Meta.Engine.Core.Commons;
using Services.ResourcesStorageService;
using UnityEngine;


namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views
{
    public abstract class ProjectileDescriptionBase : MonoBehaviour, IProjectileFactory
    {
        /// <summary>
        /// Maximum angle in degrees that the velocity may differ from the spawn point's forward
        /// axis before LockShootAngle pulls it back. Random stray is applied after that clamp, so
        /// it can exceed this limit.
        /// </summary>
        [SerializeField] private float clampAngle = 10;
        /// <summary>
        /// Prefab attached as the projectile's view when the weapon has no particle system for
        /// projectiles. CreateProjectileVolume also looks for a ProjectileVolume on it before
        /// falling back to this object.
        /// </summary>
        public ExtendedDirectAssetGameObjectReference assetReference;

        /// <summary>
        /// Only a non-empty asset variant from this setting is added to the projectile as its
        /// HitVfx component.
        /// </summary>
        public ViewVariantSettings hitVfxView;
        public ExtendedAssetGameObjectReference hitVfxReference;
        
        /// <summary>
        /// Read only by CreateProjectileLifeCycle, which may overwrite lifeCycleValue in Distance
        /// mode.
        /// </summary>
        public ProjectileControlKind controlKind;
        public float lifeCycleValue;

        /// <summary>
        /// Each Lazy runs its factory on the first read of Value and keeps the result. Lookups
        /// therefore happen once per instance, and components added to the object later are not
        /// picked up.
        /// </summary>
        private readonly Lazy<ITrajectoryFactory> _projectileTrajectoryFactory;
        private readonly Lazy<bool> _isHitPredictionDeprecated;
        private readonly Lazy<Action<ProjectileModel>> _dynamicSpeedFactory;
        private readonly Lazy<ProjectileVolumeSettings> _projectileVolume;
        private readonly Lazy<WeaponViewController> _weaponViewController;
        private readonly Lazy<IProjectileHitAction> _hitAction;
        
        /// <summary>
        /// Only registers the factories, so no GetComponent call runs inside the MonoBehaviour
        /// constructor, where Unity does not allow it; the first read happens in CreateProjectile,
        /// CreateMuzzle or GetTrajectoryFactory.
        /// </summary>
        protected ProjectileDescriptionBase()
        {
            _projectileVolume = new Lazy<ProjectileVolumeSettings>(CreateProjectileVolume);
            _isHitPredictionDeprecated = new Lazy<bool>(IsHitPredictionDeprecated);
            _dynamicSpeedFactory = new Lazy<Action<ProjectileModel>>(CreateDynamicSpeedFactory);
            // Yields null when the component is missing, but CreateProjectile and CreateMuzzle
            // dereference it directly. A WeaponViewController on the same object is therefore a
            // precondition.
            _weaponViewController = new Lazy<WeaponViewController>(GetComponent<WeaponViewController>);
            // Looked up by interface, so any component implementing IProjectileHitAction
            // qualifies. A null result only means no HitAction component is added.
            _hitAction = new Lazy<IProjectileHitAction>(GetComponent<IProjectileHitAction>);
            _projectileTrajectoryFactory = new Lazy<ITrajectoryFactory>(
                () => WeaponTrajectoryFactoryUtils.ResolveTrajectoryFactory(gameObject)
            );
        }

        /// <summary>
        /// CreateProjectile calls these hooks in declaration order once all other components are in
        /// place. SetVelocity must leave a velocity on the model, because the dynamic speed factory
        /// and LockShootAngle read it next.
        /// </summary>
        protected abstract void SetVelocity(ProjectileModel projectile, Vector3 direction, WeaponBalanceComponent balance);
        protected abstract void SetMaxPredictionTime(ProjectileModel projectile);

        /// <summary>
        /// Receives the aim point and optional aim target from the spawn info. The returned
        /// TrajectoryResult is handed to WeaponStray.Get to decide whether stray applies.
        /// </summary>
        protected abstract TrajectoryResult SetTrajectory(ProjectileModel projectile,
                                                          WeaponBalanceComponent balance,
                                                          Contexts contexts,
                                                          Vector3 aimPoint,
                                                          Maybe<AimTargetComponent> target,
                                                          Vector3 direction);

        /// <summary>
        /// Each call takes one id from projectileIdFactory, plus one from effectIdFactory when the
        /// particle path is used, and returns the model wrapping the new client entity.
        /// </summary>
        public ProjectileModel CreateProjectile(Contexts contexts,
                           JasGameConfig gameConfig,
                           ProjectileIdFactory projectileIdFactory,
                           EffectIdFactory effectIdFactory,
                           IRandomService randomService,
                           CcgActorId ownerId,
                           CcgEntityId characterId,
                           CcgEntityId weaponId,
                           WeaponBalanceComponent weaponBalance,
                           ProjectileSpawnInfo spawnInfo,
                           uint number,
                           uint shootFrame,
                           uint clientFrame)
        {
            var projectileEntity = contexts.client.CreateEntity();
            var projectileId = projectileIdFactory.GetNextId();
            
            projectileEntity.AddProjectile(projectileId, number, ownerId, characterId);
            projectileEntity.AddShootFrame(shootFrame);
            projectileEntity.AddOwnerId(ownerId);
            projectileEntity.AddParent(weaponId);

            var weaponViewController = _weaponViewController.Value;

            var spawnPoint = spawnInfo.spawnPoint;
            var projectilePosition = spawnPoint.Position;
            
            var projectileDirection = spawnPoint.Direction;

            ForwardComponent forwardComponent = null;

            // Without a projectile particle system from the weapon view, the projectile uses the
            // assetReference prefab. With one, it gets an effect id, a particle spawn request and
            // a ForwardComponent. That ForwardComponent starts at the spawn direction and is
            // re-aimed once the final velocity is known.
            if (!weaponViewController.TryGetEapSystemFor(WeaponEffect.Projectile, out var eapSystemAssetReference))
            {
                projectileEntity.AddAsset(assetReference.AssetName, "projectiles", false);
            }
            else
            {
                projectileEntity.AddEffectId(effectIdFactory.GetNextId());
                projectileEntity.AddEffectAsParticleSpawnRequest(eapSystemAssetReference, false);
                forwardComponent = projectileEntity.GetOrAdd<ForwardComponent>();
                forwardComponent.forward = projectileDirection;
            }

            projectileEntity.AddLifeTime(0);
            projectileEntity.AddClientCreateInfo(clientFrame);
            projectileEntity.isDisableRemoveViewWithParent = true;
            projectileEntity.isDeprecateHitPrediction = _isHitPredictionDeprecated.Value;
            projectileEntity.AddHitDescription(weaponBalance.hit);
            projectileEntity.AddDamage(weaponBalance.damage);
            // Empties the component's entity list so the new projectile starts with no recorded
            // hits.
            projectileEntity.AddButNotFill<HitHistoryComponent>(300).entities.Clear();

            // The lifecycle comes from the balance and the volume from this object. The balance's
            // hit resolver factory then attaches its resolver to the finished entity.
            SetProjectileLiveCycle(projectileEntity, weaponBalance);
            SetProjectileVolume(projectileEntity);
            weaponBalance.hitResolverFactory.ApplyProjectileHitResolver(contexts, projectileEntity);

            projectileEntity.AddPosition(projectilePosition);

            var assetVariant = hitVfxView.GetAssetVariant();
            
            if (!string.IsNullOrEmpty(assetVariant))
            {
                projectileEntity.AddHitVfx(assetVariant);
            }

            if (_hitAction.Value != null)
            {
                projectileEntity.AddHitAction(_hitAction.Value);
            }

            // The model wraps the entity, and its Velocity writes land there. The final forward
            // update reads projectileEntity.velocity directly for that reason.
            var projectileModel = new ProjectileModel(projectileEntity);

            SetVelocity(projectileModel, projectileDirection, weaponBalance);
            SetMaxPredictionTime(projectileModel);

            // Runs after SetVelocity because the delegate captures the speed that SetVelocity
            // produced.
            _dynamicSpeedFactory.Value.Invoke(projectileModel);

            var trajectoryResult = SetTrajectory(
                projectileModel,
                weaponBalance,
                contexts,
                spawnInfo.aimPoint,
                spawnInfo.aimTarget,
                projectileDirection
            );

            // Clamping follows SetTrajectory so it applies to the trajectory's velocity. Stray
            // follows the clamp and uses the trajectory result, so the deviated shot may end up
            // outside clampAngle.
            LockShootAngle(spawnPoint, projectileModel, clampAngle);
            SetProjectileDeviation(randomService, projectileModel, trajectoryResult, weaponBalance);

            if (weaponBalance.randomization.TryGet(out var projectileRandomizationSettings))
            {
                ProjectileUtils.RandomizeSpawnProperties(randomService, projectileModel, projectileRandomizationSettings);
            }

            // Only set on the particle path. Trajectory, clamping, stray and randomization can all
            // turn the velocity away from the spawn direction, so the effect is re-aimed along the
            // final velocity.
            if (forwardComponent != null)
            {
                forwardComponent.forward = projectileEntity.velocity.value.normalized;
            }

            return projectileModel;
        }

        /// <summary>
        /// Returns without creating anything when the weapon has no muzzle VFX name, when the
        /// spawner has no view whose controller is an IProjectileSpawner, or when it has no muzzle
        /// spawn point. The name check applies even when a muzzle particle system exists.
        /// </summary>
        public void CreateMuzzle(Contexts contexts,
                                 ClientEntity projectileSpawner,
                                 EffectIdFactory effectIdFactory)
        {
            var weaponViewController = _weaponViewController.Value;
            IWeaponDescription weaponDescription = weaponViewController;

            if (string.IsNullOrWhiteSpace(weaponDescription.MuzzleVfx))
            {
                return;
            }

            if (!projectileSpawner.hasView || projectileSpawner.view.Controller is not IProjectileSpawner iProjectileSpawner)
            {
                return;
            }

            var muzzleMountPoint = iProjectileSpawner.MuzzleSpawnPoint;

            if (muzzleMountPoint == null)
            {
                return;
            }

            var mountPoint = muzzleMountPoint.Transform;
            var muzzleEntity = contexts.client.CreateEntity();

            // The particle path follows the mount point and is destroyed after muzzleLifeTime. The
            // fallback issues a VFX request by name at the mount point's position and forward.
            if (weaponViewController.TryGetEapSystemFor(WeaponEffect.Muzzle, out var muzzleEapSystemAssetReference))
            {
                var effectId = effectIdFactory.GetNextId();
                muzzleEntity.AddEffectId(effectId);
                muzzleEntity.AddEffectAsParticleSpawnRequest(muzzleEapSystemAssetReference, newRotateSystem: true);
                muzzleEntity.AddFollowing(mountPoint.gameObject);
                muzzleEntity.AddForward(mountPoint.forward);
                muzzleEntity.DestroyAfter(weaponViewController.muzzleLifeTime);
                muzzleEntity.AddPosition(mountPoint.position);
            }
            else
            {
                muzzleEntity.AddVfxRequest(
                    weaponDescription.MuzzleVfx,
                    mountPoint.position,
                    mountPoint.forward,
                    mountPoint.gameObject
                );
            }
        }

        /// <summary>
        /// Keeps the speed but rotates the direction toward the shoot point's forward axis when the
        /// angle between them exceeds clampAngle. Slerp with t = clampAngle / angle lands exactly
        /// clampAngle degrees from forward. For example, clampAngle 10 and angle 25 give t 0.4, so
        /// the velocity ends 10 degrees off forward at the same speed.
        /// </summary>
        private static void LockShootAngle(ProjectileSpawnPoint projectileSpawnPoint, ProjectileModel projectileModel, float clampAngle)
        {
            var shootPoint = projectileSpawnPoint.Transform;
            var velocity = projectileModel.Velocity;
            
            var speed = velocity.magnitude;
            var fireLineForward = shootPoint.forward;
            var velocityForward = velocity.normalized;
            var angle = Vector3.Angle(fireLineForward, velocityForward);

            if (angle <= clampAngle)
            {
                return;
            }

            var t = clampAngle / angle;
            var clampedDirection = Vector3.Slerp(fireLineForward, velocityForward, t);
            
            projectileModel.Velocity = clampedDirection * speed;
        }

        /// <summary>
        /// Resolved through WeaponTrajectoryFactoryUtils from this GameObject on the first call and
        /// cached afterwards.
        /// </summary>
        protected ITrajectoryFactory GetTrajectoryFactory()
        {
            return _projectileTrajectoryFactory.Value;
        }
        
        /// <summary>
        /// Leaves the velocity unchanged when WeaponStray.Get reports no stray or the entity has no
        /// velocity. Otherwise it rotates the current direction by random Euler angles and keeps
        /// the speed: x and z are drawn from [-strayY, strayY], y from [-strayX, strayX]. For
        /// example, strayX 2 and strayY 1 allow up to 2 degrees around the vertical axis and up to
        /// 1 degree on the other two.
        /// </summary>
        private static void SetProjectileDeviation(IRandomService randomService,
                                                   ProjectileModel projectile,
                                                   TrajectoryResult trajectoryResult,
                                                   WeaponBalanceComponent weaponBalance)
        {
            var projectileEntity = projectile.Entity;

            // Stray Logic
            if (!WeaponStray.Get(projectileEntity, weaponBalance, trajectoryResult, out var strayX, out var strayY))
            {
                return;
            }

            if (!projectileEntity.hasVelocity)
            {
                return;
            }

            var aimDeviation = Quaternion.Euler(
                x: randomService.FloatBetween(-strayY, strayY),
                y: randomService.FloatBetween(-strayX, strayX),
                z: randomService.FloatBetween(-strayY, strayY)
            );

            var aimDirection = projectile.Direction;
            var direction = (aimDeviation * aimDirection).normalized;
            
            projectile.Velocity = direction * projectile.Speed;
        }

        /// <summary>
        /// Stores the balance's lifecycle, then adds the matching limit. A distance lifecycle gets
        /// a tracker starting at 0 with its maximum distance; a time lifecycle is destroyed after
        /// its TTL. Any other type throws JasException after the lifecycle component was already
        /// added.
        /// </summary>
        private static void SetProjectileLiveCycle(ClientEntity projectile, WeaponBalanceComponent balance)
        {
            var projectileLifeCycle = balance.projectileLifeCycle;
            projectile.AddProjectileLifecycle(projectileLifeCycle);

            switch (projectileLifeCycle)
            {
                case ProjectileLifeByDistance byDistanceProjectileLifeCycle:
                {
                    projectile.AddDistanceLifecycle(0, byDistanceProjectileLifeCycle.Distance);
                    return;
                }
                case ProjectileLifeByTime byTimeProjectileLifeCycle:
                {
                    projectile.DestroyAfter(byTimeProjectileLifeCycle.Ttl);
                    
                    return;
                }
                default:
                {
                    throw new JasException(
                        $"Unexpected projectile live cycle: '{projectileLifeCycle.GetType()}'"
                    );
                }
            }
        }

        /// <summary>
        /// A null from CreateProjectileVolume means neither the prefab nor this object has a
        /// ProjectileVolume, so no volume component is added.
        /// </summary>
        private void SetProjectileVolume(ClientEntity projectile)
        {
            var projectileVolumeSettings = _projectileVolume.Value;

            if (projectileVolumeSettings == null)
            {
                return;
            }

            projectile.AddProjectileVolume(projectileVolumeSettings);
        }

        /// <summary>
        /// Without ProjectileDynamicSpeedSettings on this object, returns a no-op delegate so
        /// CreateProjectile can invoke it unconditionally. Otherwise the delegate captures the
        /// settings component and passes its curve, start speed and change time together with the
        /// projectile's current speed.
        /// </summary>
        private Action<ProjectileModel> CreateDynamicSpeedFactory()
        {
            var component = GetComponent<ProjectileDynamicSpeedSettings>();

            if (component == null)
            {
                return _ => {};
            }

            return projectile =>
            {
                var projectileSpeed = projectile.Speed;
                
                projectile.Entity.AddProjectileDynamicSpeed(
                    component.speedCurve.Evaluate,
                    component.startSpeed,
                    projectileSpeed,
                    component.speedChangeTime
                );
            };
        }
        
        /// <summary>
        /// In Distance mode, any value at or below 0.001 counts as unset: 1000 is written back into
        /// lifeCycleValue and used, so 0 becomes a 1000 distance limit. TimeToLive passes the value
        /// unchanged, and any other kind throws.
        /// </summary>
        public IProjectileLifeCycle CreateProjectileLifeCycle()
        {
            if (controlKind == ProjectileControlKind.Distance)
            {
                if (lifeCycleValue <= 0.001)
                {
                    lifeCycleValue = 1000;
                }
                
                return new ProjectileLifeByDistance(lifeCycleValue);
            }
            else if (controlKind == ProjectileControlKind.TimeToLive)
            {
                return new ProjectileLifeByTime(lifeCycleValue);
            }
            
            throw new JasException("Unexpected projectile control kind: " + controlKind);
        }

        /// <summary>
        /// Prefers the ProjectileVolume on the asset prefab and falls back to this object's own.
        /// The curve's Evaluate method and the start and end volumes become the settings.
        /// </summary>
        private ProjectileVolumeSettings CreateProjectileVolume()
        {
            var projectileVolume = assetReference.Value.GetComponent<ProjectileVolume>() ?? gameObject.GetComponent<ProjectileVolume>();
            
            if (projectileVolume == null)
            {
                return null;
            }
            
            return new ProjectileVolumeSettings(
                projectileVolume.volumeCurve.Evaluate, 
                projectileVolume.startVolume, 
                projectileVolume.endVolume
            );
        }

        /// <summary>
        /// Subclasses may override this check. The default looks for a DeprecateHitPrediction
        /// marker, and the answer is read once through the Lazy field.
        /// </summary>
        protected virtual bool IsHitPredictionDeprecated()
        {
            return gameObject.GetComponent<DeprecateHitPrediction>() != null;
        }
    }
}
