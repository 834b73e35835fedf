/*
 * Builds client projectile entities from one ProjectileSettings instance, working out per-settings
 * data once in the constructor and reusing it for every projectile. CreateProjectile adds
 * identity, lifecycle, hit, damage and volume components. It then sets direction, velocity,
 * trajectory, horizontal clamp, random stray, shooting triggers and spawn randomization in a fixed
 * order, with each step changing the velocity left by the one before. The launch mode (simple or
 * homing) picks the start trajectory, the prediction limit and whether hit prediction is disabled.
 * CreateMuzzle separately requests a muzzle VFX at the spawner's muzzle point.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Trajectories;
using Talvitec.Jas.Client.CoreGameplay.Features.Weapons;
using Talvitec.Jas.Client.VFX;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Shared.CoreGameplay.Ecs;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Projectiles;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.Exceptions;
using Talvitec.Jas.Shared.Utils;
using Talvitec.Meta.Engine.Core.Commons;
using Unity.Mathematics;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles
{
    public partial class ProjectilesFactory : IProjectileFactory
    {
        /// <summary>
        /// Yaw limit in degrees. LockHorizontalAngle uses its negation as the lower bound and the
        /// value itself as the upper bound when it clamps the direction around the spawn point's
        /// forward axis.
        /// </summary>
        private const float ClamHorizontalAngle = 10;
        private readonly ProjectileSettings _settings;
        private readonly Maybe<ProjectileVolumeSettings> _projectileVolume;
        /// <summary>
        /// Built from the selected launch mode: the simple trajectory for simple launches and the
        /// start trajectory for any other mode. Homing projectiles wrap it in a HomingTrajectory.
        /// </summary>
        private readonly ITrajectoryFactory _projectileBaseTrajectoryFactory;
        private readonly bool _deprecateHitPrediction;
        private readonly MetaSourceLink _metaSourceLink;

        /// <summary>
        /// Everything derived here depends only on the settings, so it is computed once and shared
        /// by every projectile this factory creates. An unknown trajectory key makes the
        /// constructor throw.
        /// </summary>
        public ProjectilesFactory(ProjectileSettings settings)
        {
            _settings = settings;
            _projectileVolume = settings.volume.ToCoreModel();
            _projectileBaseTrajectoryFactory = CreateBaseTrajectoryFactory(settings);
            _deprecateHitPrediction = IsHitPredictionDeprecated(settings);
            _metaSourceLink = new MetaSourceLink(MetaSourceType.Projectile, _settings.name);
        }

        /// <summary>
        /// All components are added before the entity is wrapped in ProjectileModel, because the
        /// velocity, trajectory and deviation steps work through the model. After that the order
        /// matters: the direction feeds SetVelocity, SetTrajectory runs once a velocity exists, the
        /// horizontal clamp and stray then adjust the direction, and spawn randomization comes
        /// last.
        /// </summary>
        public ProjectileModel CreateProjectile(Contexts contexts,
            JasGameConfig gameConfig,
            ProjectileIdFactory projectileIdFactory,
            EffectIdFactory effectIdFactory, IRandomService randomService, CcgActorId ownerId,
            CcgEntityId characterId,
            CcgEntityId weaponId,
            WeaponBalanceComponent weaponBalance, ProjectileSpawnInfo spawnInfo, uint number, uint shootFrame,
            uint clientFrame)
        {
            ClientEntity projectile = contexts.client.CreateEntity();
            projectile.AddProjectile(projectileIdFactory.GetNextId(), number, ownerId, characterId);
            projectile.AddShootFrame(shootFrame);
            projectile.AddOwnerId(ownerId);
            projectile.AddParent(weaponId);

            projectile.AddAsset(_settings.modelReference.AssetName, "projectiles", false);
            
            projectile.AddLifeTime(0);
            projectile.AddClientCreateInfo(clientFrame);
            projectile.isDisableRemoveViewWithParent = true;
            projectile.isDeprecateHitPrediction = _deprecateHitPrediction;
            projectile.AddHitDescription(_settings.hitRules);
            projectile.AddDamage(_settings.damage);
            projectile.AddMetaSourceLink(_metaSourceLink);

            // Clears the hit history collection so the new projectile starts with no recorded
            // hits.
            EntityUtils.
                AddButNotFill<HitHistoryComponent>(projectile, 300).
                entities.Clear();
            
            SetProjectileLiveCycle(projectile, weaponBalance);
            SetProjectileVolume(projectile);

            weaponBalance.hitResolverFactory.ApplyProjectileHitResolver(contexts, projectile);

            Vector3 position = spawnInfo.spawnPoint.Position;
            projectile.AddPosition(position);

            // The hit VFX component is added only when a non-empty asset variant is configured.
            // Without it, ScheduleAoeHitResolver registers no visual hit for this projectile.
            string hitVfxAsset = _settings.hitVfxView.GetAssetVariant();
            if (string.IsNullOrEmpty(hitVfxAsset) == false)
            {
                projectile.AddHitVfx(hitVfxAsset);
            }

            var projectileModel = new ProjectileModel(projectile);
            
            // lockHorizontalAngle comes back true whenever the spawn point direction is used, and
            // false only when the projectile is aimed straight at a resolved target.
            Vector3 direction = GetProjectileDirection(contexts, spawnInfo, out bool lockHorizontalAngle);
            SetVelocity(projectileModel, weaponBalance, direction);
            SetMaxPredictionTime(projectileModel);

            TrajectoryResult trajectoryResult = SetTrajectory(projectileModel, weaponBalance, contexts, spawnInfo.aimPoint,
                spawnInfo.aimTarget, spawnInfo.spawnPoint.Direction);

            // The clamp runs after the trajectory step and before the stray, so random deviation
            // can still turn the direction past the yaw limit.
            if (lockHorizontalAngle)
            {
                LockHorizontalAngle(spawnInfo.spawnPoint, projectileModel);
            }
            
            SetProjectileDeviation(randomService, projectileModel, trajectoryResult, weaponBalance);
            SetProjectileShootingCapabilities(contexts, gameConfig, ownerId, characterId, weaponId, projectileModel);

            // Optional; weapons without randomization settings skip this step.
            if (weaponBalance.randomization.TryGet(out ProjectileRandomizationSettings randomizationSettings))
            {
                ProjectileUtils.RandomizeSpawnProperties(randomService, projectileModel, randomizationSettings);
            }

            return projectileModel;
        }

        /// <summary>
        /// Falls back to the spawn point direction unless the launch settings say to ignore it and
        /// the aim target resolves to an existing client entity. Only in that case does it aim from
        /// the spawn position at the target's aim point.
        /// </summary>
        private Vector3 GetProjectileDirection(Contexts contexts, ProjectileSpawnInfo spawnInfo, out bool lockHorizontalAngle)
        {
            // Any launch key other than simple is read from the homing settings.
            bool ignoreSpawnPointDirection = _settings.launchSettings.selected == ProjectileLaunchSettings.SimpleLaunchKey
                ? _settings.launchSettings.simple.ignoreSpawnPointDirection
                : _settings.launchSettings.homing.ignoreSpawnPointDirection;
            
            if (ignoreSpawnPointDirection == false)
            {
                lockHorizontalAngle = true;
                return spawnInfo.spawnPoint.Direction;
            }

            if (!spawnInfo.aimTarget.TryGet(out AimTargetComponent aimTarget))
            {
                lockHorizontalAngle = true;
                return spawnInfo.spawnPoint.Direction;
            }

            var targetEntity = contexts.client.GetEntityWithEntityIdentity(aimTarget.id);
            if (targetEntity == null)
            {
                lockHorizontalAngle = true;
                return spawnInfo.spawnPoint.Direction;
            }

            var from = spawnInfo.spawnPoint.Position;
            var to = Aiming.AimUtils.GetTargetAimPoint(contexts.client, targetEntity, aimTarget);
            // If the aim point coincides with the spawn position, normalized yields a zero vector
            // and the projectile gets no heading.
            var direction = (to - from).normalized;

            lockHorizontalAngle = false;
            return direction;
        }

        /// <summary>
        /// Returns without spawning anything when no muzzle asset is configured, when the spawner
        /// has no view, when its view controller is not an IProjectileSpawner, or when it has no
        /// muzzle point. Otherwise it requests the VFX at the muzzle transform's position and
        /// forward, passing that transform's GameObject as well.
        /// </summary>
        public void CreateMuzzle(Contexts contexts, ClientEntity projectileSpawner, EffectIdFactory idFactory)
        {
            string muzzleVfxAsset = _settings.muzzleVfxView.GetAssetVariant();
            if (string.IsNullOrEmpty(muzzleVfxAsset))
            {
                return;
            }

            var projectileView = projectileSpawner.hasView ? projectileSpawner.view.Controller as IProjectileSpawner : null;
            if (projectileView == null)
            {
                return;
            }

            var spawnPoint = projectileView.MuzzleSpawnPoint;
            if (spawnPoint == null)
            {
                return;
            }

            Transform transform = spawnPoint.Transform;
            var position = transform.position;
            var forward = transform.forward;

            var vfxEntity = contexts.client.CreateEntity();
            vfxEntity.AddVfxRequest(muzzleVfxAsset, position, forward, transform.gameObject);
        }

        /// <summary>
        /// Creates one shooting-capability entity per configured trigger; an empty list gives the
        /// projectile no shooting capability.
        /// </summary>
        private void SetProjectileShootingCapabilities(Contexts contexts, JasGameConfig gameConfig,
            CcgActorId ownerId, CcgEntityId characterId, CcgEntityId weaponId, ProjectileModel projectileModel)
        {
            foreach (ProjectileShootingTrigger trigger in _settings.shootingSettings)
            {
                SetProjectileShootingCapabilities(contexts, gameConfig, ownerId, characterId, weaponId, projectileModel,
                    _settings, trigger);
            }
        }

        /// <summary>
        /// Each capability entity points back to the projectile through its projectile id and gets
        /// its own weapon balance, built from the projectile settings and the trigger's shooting
        /// settings. The clip size is read from that balance, so AddWeaponBalance must run first.
        /// </summary>
        private static void SetProjectileShootingCapabilities(Contexts contexts, JasGameConfig gameConfig,
            CcgActorId ownerId, CcgEntityId characterId, CcgEntityId weaponId,
            ProjectileModel projectileModel,
            ProjectileSettings projectileSettings, ProjectileShootingTrigger shootingSettings)
        {
            ClientEntity shootingCapabilityEntity = contexts.client.CreateEntity();
            shootingCapabilityEntity.AddOwnerId(ownerId);
            shootingCapabilityEntity.AddProjectileShooting(projectileModel.Entity.projectile.id, ownerId, characterId,
                weaponId,
                shootingSettings.trigger, shootingSettings.aim, shootingSettings.shootingLimit);

            WeaponBalanceComponent weaponBalance = WeaponBalance.AddWeaponBalance(shootingCapabilityEntity, contexts,
                gameConfig, weaponId, projectileSettings, shootingSettings.shootingSettings);
            shootingCapabilityEntity.AddWeaponClip(weaponBalance.clipSize);
        }

        /// <summary>
        /// Moves the velocity into the spawn point's local space, clamps its yaw, moves it back and
        /// restores the original speed, so only the direction changes. Example: a level velocity
        /// 30° to the right of the spawn forward leaves 10° to the right at the same speed.
        /// </summary>
        private static void LockHorizontalAngle(ProjectileSpawnPoint projectileSpawnPoint,
            ProjectileModel projectileModel)
        {
            Transform spawnTransform = projectileSpawnPoint.Transform;
            Vector3 projectileVelocity = projectileModel.Velocity;
            float speed = projectileVelocity.magnitude;

            // Using the spawn point's up as the look-up axis makes the yaw taken in ClampRotation
            // relative to the spawn point's own orientation.
            Quaternion direction = quaternion.LookRotation(
                spawnTransform.InverseTransformDirection(projectileVelocity.normalized), spawnTransform.up);
            direction = ClampRotation(direction, -ClamHorizontalAngle, ClamHorizontalAngle);

            Vector3 newProjectileDirection = spawnTransform.TransformDirection(direction * Vector3.forward).normalized;
            projectileModel.Velocity = newProjectileDirection * speed;
        }

        /// <summary>
        /// Divides the quaternion by w so that y equals tan(yaw/2), turns y back into a yaw angle,
        /// clamps the angle and writes tan(clamped/2) into y, leaving the scaled x and z as they
        /// are. Example: y/w = tan(15°) ≈ 0.268 gives a yaw of 30°, which is clamped to 10°, so y
        /// becomes tan(5°) ≈ 0.087. The result is not unit length; the caller normalizes the
        /// rotated vector.
        /// </summary>
        private static Quaternion ClampRotation(Quaternion q, float minY, float maxY)
        {
            q.x /= q.w;
            q.y /= q.w;
            q.z /= q.w;
            q.w = 1.0f;

            float angleY = 2.0f * Mathf.Rad2Deg * Mathf.Atan(q.y);

            angleY = Mathf.Clamp(angleY, minY, maxY);

            q.y = Mathf.Tan(0.5f * Mathf.Deg2Rad * angleY);

            return q;
        }

        /// <summary>
        /// Constant speed sets the velocity once. Any other speed mode starts at StartSpeed and
        /// adds a component holding the curve's Evaluate delegate, the start and end speeds and the
        /// change time.
        /// </summary>
        private void SetVelocity(ProjectileModel projectile, WeaponBalanceComponent balance, Vector3 direction)
        {
            DynamicSpeed dynamicSpeedSettings;

            if (_settings.speedSettings.selected == ProjectileSpeedSettings.ConstantSpeedKey)
            {
                float speed = balance.constantSpeed.Speed;
                projectile.Velocity = direction.normalized * speed;
                
                // A zero velocity carries no heading, so the direction is stored in its own
                // component; a projectile launched at speed 0 still keeps its facing.
                if (speed.AlmostZero())
                {
                    projectile.Entity.ReplaceDirection(direction.normalized);
                }

                return;
            }

            dynamicSpeedSettings = balance.dynamicSpeed;
            projectile.Velocity = direction.normalized * dynamicSpeedSettings.StartSpeed;

            // Same zero-speed fallback as the constant branch, for a curve that starts from rest.
            if (dynamicSpeedSettings.StartSpeed.AlmostZero())
            {
                projectile.Entity.ReplaceDirection(direction.normalized);
            }

            projectile.Entity.AddProjectileDynamicSpeed(dynamicSpeedSettings.SpeedCurve.Evaluate,
                dynamicSpeedSettings.StartSpeed, dynamicSpeedSettings.EndSpeed, dynamicSpeedSettings.SpeedChangeTime);
        }
        
        /// <summary>
        /// Only simple launches set a prediction limit; homing projectiles keep the model's
        /// existing value.
        /// </summary>
        private void SetMaxPredictionTime(ProjectileModel projectile)
        {
            if (_settings.launchSettings.selected == ProjectileLaunchSettings.SimpleLaunchKey)
            {
                projectile.MaxPredictionTime = _settings.launchSettings.simple.maxPredictionTime;
            }
        }

        /// <summary>
        /// Returns the base trajectory's result in both modes, and SetProjectileDeviation later
        /// passes it to WeaponStray. For homing, the base trajectory is applied first and then
        /// replaced on the entity by a HomingTrajectory that wraps it.
        /// </summary>
        private TrajectoryResult SetTrajectory(ProjectileModel projectile, WeaponBalanceComponent balance,
            Contexts contexts, Vector3 aimPoint, Maybe<AimTargetComponent> target, Vector3 direction)
        {
            if (_settings.launchSettings.selected == ProjectileLaunchSettings.SimpleLaunchKey)
            {
                return projectile.SetTrajectory(contexts, _projectileBaseTrajectoryFactory, aimPoint, target);
            }

            var trajectory = CreateHomingTrajectory(contexts, projectile, balance, aimPoint, target, direction,
                out TrajectoryResult trajectoryResult);
            projectile.Entity.ReplaceProjectileTrajectory(trajectory);

            return trajectoryResult;
        }

        /// <summary>
        /// The base trajectory must be applied before the homing one is built, because
        /// GetAppliedTrajectory reads it back from the projectile. The aim point index stays 0 when
        /// there is no target.
        /// </summary>
        private HomingTrajectory CreateHomingTrajectory(Contexts contexts, ProjectileModel projectile,
            WeaponBalanceComponent balance, Vector3 aimPoint, Maybe<AimTargetComponent> targetOpt, Vector3 direction,
            out TrajectoryResult trajectoryResult)
        {
            trajectoryResult =
                _projectileBaseTrajectoryFactory.ApplyProjectileTrajectory(contexts, projectile, aimPoint, targetOpt);

            var targetOrPosition = GetTargetOrPosition(targetOpt, direction);
            
            int aimPointIndex = 0;
            if (targetOpt.TryGet(out AimTargetComponent aimTarget))
            {
                aimPointIndex = aimTarget.aimPointIndex;
            }
            
            return new HomingTrajectory(balance.homingSettings, targetOrPosition, projectile.GetAppliedTrajectory(), aimPointIndex);
        }

        /// <summary>
        /// Left holds the target's entity id. Without a target, Right holds the given direction
        /// scaled by 1000, so (0,0,1) becomes (0,0,1000).
        /// </summary>
        private static Either<CcgEntityId, Vector3> GetTargetOrPosition(Maybe<AimTargetComponent> targetOpt, Vector3 direction)
        {
            if (targetOpt.TryGet(out AimTargetComponent target) == false)
            {
                return Either<CcgEntityId, Vector3>.Right(direction * 1000);
            }

            return Either<CcgEntityId, Vector3>.Left(target.id);
        }

        private static ITrajectoryFactory CreateBaseTrajectoryFactory(ProjectileSettings settings)
        {
            var trajectoryContainer = (settings.launchSettings.selected == ProjectileLaunchSettings.SimpleLaunchKey
                ? settings.launchSettings.simple.trajectory
                : settings.launchSettings.homing.startTrajectory);
            
            return CreateBaseTrajectoryFactory(trajectoryContainer);
        }
        
        /// <summary>
        /// Maps the selected trajectory key to its factory. The direct trajectory uses one shared
        /// instance, the other kinds each take their own settings block, and an unrecognized key
        /// throws JasException.
        /// </summary>
        private static ITrajectoryFactory CreateBaseTrajectoryFactory(ProjectileTrajectorySettingsContainer trajectorySettings)
        {
            switch (trajectorySettings.selected)
            {
                case ProjectileTrajectorySettingsContainer.DirectKey:
                {
                    return DirectTrajectoryFactory.Instance;
                }
                case ProjectileTrajectorySettingsContainer.BallisticKey:
                {
                    return new BallisticTrajectoryFactory(trajectorySettings.ballistic);
                }
                case ProjectileTrajectorySettingsContainer.GravityKey:
                {
                    return new GravityTrajectoryFactory(trajectorySettings.gravity);
                }
                case ProjectileTrajectorySettingsContainer.DynamicHeightKey:
                {
                    return new DynamicHeightTrajectoryFactory(trajectorySettings.dynamicHeight);
                }
                case ProjectileTrajectorySettingsContainer.ParabolicKey:
                {
                    return new ParabolicTrajectoryFactory(trajectorySettings.parabolic);
                }
                default:
                {
                    throw new JasException($"Unexpected trajectory settings: {trajectorySettings.selected}");
                }
            }
        }

        /// <summary>
        /// Adds no stray when WeaponStray reports none or the entity has no velocity. Otherwise it
        /// rotates the direction by random Euler angles, ±yStray about the x and z axes and ±xStray
        /// about y, and keeps the speed. Example: xStray 2 allows up to 2° of turn about the
        /// vertical axis.
        /// </summary>
        private static void SetProjectileDeviation(IRandomService randomService, ProjectileModel projectile,
            TrajectoryResult trajectoryResult, WeaponBalanceComponent weaponBalance)
        {
            if (!WeaponStray.Get(projectile.Entity, weaponBalance, trajectoryResult, out float xStray, out float yStray))
            {
                return;
            }
            
            if (!projectile.Entity.hasVelocity)
            {
                return;
            }

            var projectileDirection = projectile.Direction;
            Vector3 projectileDeviationDirection = (Quaternion.Euler(
                randomService.FloatBetween(-yStray, yStray),
                randomService.FloatBetween(-xStray, xStray),
                randomService.FloatBetween(-yStray, yStray)) * projectileDirection).normalized;

            projectile.Velocity = projectileDeviationDirection * projectile.Speed;
        }

        /// <summary>
        /// A distance lifecycle starts with 0 distance travelled and the configured maximum, and a
        /// time lifecycle schedules destruction after Ttl. Any other lifecycle type throws
        /// JasException, so a new type must be handled here.
        /// </summary>
        private void SetProjectileLiveCycle(ClientEntity projectile, WeaponBalanceComponent balance)
        {
            if (balance.projectileLifeCycle is ProjectileLifeByDistance projectileLifeByDistance)
            {
                projectile.AddProjectileLifecycle(balance.projectileLifeCycle);
                projectile.AddDistanceLifecycle(0, projectileLifeByDistance.Distance);
                return;
            }

            if (balance.projectileLifeCycle is ProjectileLifeByTime projectileLifeByTime)
            {
                projectile.AddProjectileLifecycle(balance.projectileLifeCycle);
                projectile.DestroyAfter(projectileLifeByTime.Ttl);
                return;
            }

            throw new JasException($"Unexpected projectile live cycle: '{balance.projectileLifeCycle.GetType()}'");
        }

        /// <summary>
        /// Point volume settings give no volume component.
        /// </summary>
        private void SetProjectileVolume(ClientEntity projectile)
        {
            if (_projectileVolume.TryGet(out var projectileVolumeSettings))
            {
                projectile.AddProjectileVolume(projectileVolumeSettings);
            }
        }

        /// <summary>
        /// Homing launches always disable hit prediction, simple launches follow their own flag,
        /// and any other launch key leaves it enabled.
        /// </summary>
        private static bool IsHitPredictionDeprecated(ProjectileSettings settings)
        {
            return settings.launchSettings.selected == ProjectileLaunchSettings.HomingLaunchKey
                   || (settings.launchSettings.selected == ProjectileLaunchSettings.SimpleLaunchKey ? settings.launchSettings.simple.deprecateHitPrediction : false);
        }
    }
}
