/*
 * Advances a shooter's firing for one frame. The frame's time is spent against the pending weapon
 * timeout in a loop, and each time that timeout runs out inside the frame the weapon may take one
 * reload step or fire one shot, so a fast weapon can fire several times per frame. A shot consumes
 * clip rounds and updates burst and reload state. It also sets the next timeout and passes
 * projectile creation to a factory chosen from the balance. Spawn positions come from the entity's
 * spawn resolver and from a spawner found on its own view or on its parent projectile's view. The
 * entity's timeout, time since last shot, shot count and projectile count carry this state from
 * frame to frame.
 */
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Animation;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Logging;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Projectiles;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Trajectories;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.Utils;
using Talvitec.Meta.Engine.Core.Commons;
using System;
using Talvitec.Jas.Shared.CoreGameplay.Ecs;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon
{
    public static class ShootingCommons
    {
        private static readonly ILog Log = LogManager.CreateLog(typeof(ShootingCommons));
        /// <summary>
        /// One spawn info instance is shared by every call. The spawn resolver fills it by ref just
        /// before each CreateProjectile call, so its contents only mean something right after a
        /// successful resolve.
        /// </summary>
        private static ProjectileSpawnInfo _reusableSpawnInfo;
        
        /// <summary>
        /// Only forwards to the private overload, which takes deltaTime as its last argument.
        /// </summary>
        public static void Shoot(Contexts contexts, JasGameConfig gameConfig, ClientEntity shootingEntity, ProjectileIdFactory projectileIdFactory, EffectIdFactory effectIdFactory, IRandomService randomService, WeaponBalanceComponent weaponBalance, float deltaTime, uint currentFrame, Maybe<uint> pinnedShootFrame)
        {
            Shoot(contexts, gameConfig, shootingEntity, projectileIdFactory, effectIdFactory, randomService, weaponBalance, currentFrame, pinnedShootFrame, deltaTime);
        }

        private static void Shoot(Contexts contexts, JasGameConfig gameConfig, ClientEntity shootingEntity, ProjectileIdFactory projectileIdFactory, EffectIdFactory effectIdFactory, IRandomService randomService, WeaponBalanceComponent weaponBalance, uint currentFrame, Maybe<uint> pinnedShootFrame, float deltaTime)
        {
            // Frame time not yet spent on the weapon timeout; TickWeaponTimeout shrinks it on each
            // pass.
            var deltaTimeRemainder = deltaTime;
            var isAllWeaponTimeoutPassed = false;
            // Bounds the loop to 50 passes. When the counter runs out, an error is logged and the
            // method returns without raising the shoot event, even if shots were already spawned.
            var safeCounter = 50;
            var isShootSpawned = false;
            
            while (!isAllWeaponTimeoutPassed)
            {
                if (safeCounter == 0)
                {
                    Log.Error($"Infinity loop detected ({LogUtils.DumpSignificantEntity(contexts.client, shootingEntity)})");
                    return;
                }
                safeCounter--;

                // TickWeaponTimeout returns true when there was no timeout or it ran out within
                // the remaining time, which keeps the loop going. It returns false once the
                // frame's time is used up with timeout still left, and that pass is the last.
                // Example with a 0.05 shot delay and a 0.12 s frame: the pending 0.05 expires and
                // a shot fires, the next 0.05 expires and a second shot fires, then the remaining
                // 0.02 s meets a fresh 0.05 timeout, leaving 0.03 and ending the loop.
                isAllWeaponTimeoutPassed = !TickWeaponTimeout(shootingEntity, deltaTimeRemainder, out deltaTimeRemainder);
                
                // Reloading runs before the shooting checks, so a reload step that fills the clip
                // in this pass allows a shot in the same pass. It does nothing while a timeout is
                // pending or when no reload is in progress.
                ReloadWeapon(shootingEntity, weaponBalance);

                uint shotsCount = shootingEntity.hasShotsCount ? shootingEntity.shotsCount.value : 0;
                // A shooter that no longer wants to fire ends the whole loop, while a blocked shot
                // below only goes round again to spend more of the frame.
                if (!shootingEntity.IsShooting(shotsCount))
                {
                    return;
                }

                // Also yields the current speed-dependent shot delay, which a burst may override
                // further down.
                if (!IsCanShoot(shootingEntity, weaponBalance, out var shotDelay))
                {
                    continue;
                }

                // Only the first factory is checked here; CreateProjectiles picks the factory by
                // projectile number and returns on its own null check.
                if (weaponBalance.projectileFactories.Length == 0 || weaponBalance.projectileFactories[0] == null)
                {
                    return;
                }

                uint curRounds = shootingEntity.weaponClip.rounds;
                // A shot takes up to roundsPerShot rounds but never more than the clip holds. With
                // 2 rounds and roundsPerShot 3, 2 are consumed and the clip drops to 0.
                uint consumeRounds = Math.Min(curRounds, weaponBalance.roundsPerShot);
                uint realRounds = curRounds - consumeRounds;

                shootingEntity.ReplaceWeaponClip(realRounds);
                shootingEntity.ReplaceShotsCount(shotsCount + 1);

                // A pinned frame wins. Otherwise, shots inside a running burst reuse the frame
                // stored by the burst's first shot, and other shots ask the contexts for the
                // current shot frame.
                if (!pinnedShootFrame.TryGet(out var shootFrame))
                {
                    shootFrame = shootingEntity.hasWeaponBurstSize ? shootingEntity.weaponBurstSize.frame : contexts.GetCurrentShotFrame(shootingEntity);
                }

                // An empty clip starts reloading. With reloadAllowsShoot, every shot starts a
                // reload, so the clip refills step by step while firing continues. In both cases
                // any running burst is cancelled.
                if (realRounds == 0u || weaponBalance.reloadAllowsShoot)
                {
                    shootingEntity.isWeaponClipReloading = true;

                    if (shootingEntity.hasWeaponBurstSize)
                    {
                        shootingEntity.RemoveWeaponBurstSize();
                    }
                }

                // Burst bookkeeping with BurstSize 3: the first shot stores 2 remaining shots and
                // its frame, the second stores 1, and the third reaches 0 and removes the
                // component. Every shot except the last waits only BurstShotDelay.
                if (!shootingEntity.isWeaponClipReloading && weaponBalance.burst.TryGet(out WeaponBurstModeDescription burstDescription))
                {
                    var burstShotsLeft = shootingEntity.hasWeaponBurstSize
                        ? shootingEntity.weaponBurstSize.needShoot - 1
                        : burstDescription.BurstSize - 1;

                    if (burstShotsLeft == 0)
                    {
                        shootingEntity.RemoveWeaponBurstSize();
                    }
                    else
                    {
                        shotDelay = burstDescription.BurstShotDelay;
                        shootingEntity.ReplaceWeaponBurstSize(burstShotsLeft, shootFrame);
                    }
                }

                // While reloading, the next wait is one reload step; otherwise it is the shot
                // delay or the burst delay.
                shootingEntity.ReplaceWeaponTimeout(shootingEntity.isWeaponClipReloading ? weaponBalance.reloadIterationTime : shotDelay);

                // A shooter spawned by a projectile carries the owner and character of its origin
                // in ProjectileShooting; a plain weapon uses its own owner and parent.
                var parentOwnerId = shootingEntity.hasProjectileShooting ? shootingEntity.projectileShooting.parentOwnerId : shootingEntity.ownerId.Value;
                var parentCharacterId = shootingEntity.hasProjectileShooting ? shootingEntity.projectileShooting.parentCharacterId : shootingEntity.parent.Value;
                CreateProjectiles(contexts, gameConfig, parentOwnerId, parentCharacterId, shootingEntity, projectileIdFactory, effectIdFactory, randomService, weaponBalance, shootFrame, currentFrame, consumeRounds);
                    
                isShootSpawned = true;

                // Reset after each shot. TickWeaponTimeout adds to it while a timeout is pending,
                // and IsCanShoot compares it with the shot delay during a reload.
                shootingEntity.ReplaceTimeSinceLastShot(0f);
            }

            if (!isShootSpawned)
            {
                return;
            }

            // The event is raised once per call, however many shots fired, and only for entities
            // with a Weapon component.
            if (shootingEntity.hasWeapon)
            {
                contexts.events.CreateEntity().AddWeaponShootEvent(shootingEntity.entityIdentity.value);
            }
        }

        /// <summary>
        /// The delay is computed first because the reload check below needs it and the caller
        /// reuses it for the timeout.
        /// </summary>
        private static bool IsCanShoot(ClientEntity shootingEntity, WeaponBalanceComponent weaponBalance, out float shotDelay)
        {
            shotDelay = ShootingSpeedResolver.GetWeaponShootDelay(shootingEntity, weaponBalance.shootingSpeed);
            return IsCanShoot(shootingEntity, weaponBalance, shotDelay);
        }

        /// <summary>
        /// One reload step adds reloadRoundsPerIteration rounds, capped at clipSize, and counts the
        /// step in ReloadsCount. Example: clip 6, 4 rounds and 3 per step gives min(7, 6) = 6,
        /// which ends reloading; a clip still short of full schedules the next step through a new
        /// timeout.
        /// </summary>
        private static void ReloadWeapon(ClientEntity weapon, WeaponBalanceComponent weaponBalance)
        {
            if (weapon.hasWeaponTimeout)
            {
                return;
            }

            if (!weapon.isWeaponClipReloading)
            {
                return;
            }

            uint clipSize = weaponBalance.clipSize;
            uint curRounds = weapon.weaponClip.rounds;
            uint ammoPerIteration = weaponBalance.reloadRoundsPerIteration;
            
            uint newRounds = curRounds + ammoPerIteration;
            newRounds = Math.Min(newRounds, clipSize);
            
            weapon.ReplaceReloadsCount(weapon.hasReloadsCount ? weapon.reloadsCount.value + 1 : 1);
            weapon.ReplaceWeaponClip(newRounds);

            if (newRounds == clipSize)
            {
                weapon.isWeaponClipReloading = false;

                // The Shoot flag has to be raised again before IsShooting lets the loop fire.
                if (weaponBalance.delayBeforeShot > 0f)
                {
                    weapon.isShoot = false; // get start implicit delay before next shoot
                }

                return;
            }

            weapon.ReplaceWeaponTimeout(weaponBalance.reloadIterationTime);
        }

        /// <summary>
        /// The order of checks matters. No rounds blocks every shot, and no pending timeout allows
        /// one. A pending timeout only allows a shot during a reload on a weapon with
        /// reloadAllowsShoot, and then only once the time since the last shot reaches the delay or
        /// no shot has been recorded yet.
        /// </summary>
        private static bool IsCanShoot(ClientEntity shootingEntity, WeaponBalanceComponent weaponBalance, float shotDelay)
        {
            if (shootingEntity.weaponClip.rounds == 0)
            {
                return false;
            }
            
            if (!shootingEntity.hasWeaponTimeout)
            {
                return true;
            }
            
            if (!shootingEntity.isWeaponClipReloading)
            {
                return false;
            }
            
            if (!weaponBalance.reloadAllowsShoot)
            {
                return false;
            }

            if (!shootingEntity.hasTimeSinceLastShot)
            {
                return true;
            }
            
            return shootingEntity.timeSinceLastShot.seconds >= shotDelay;
        }
        
        /// <summary>
        /// Picks the factory and the projectile count for one shot, spawns the muzzle and the
        /// projectiles, then advances ProjectilesCount so numbering continues across shots.
        /// </summary>
        private static void CreateProjectiles(Contexts contexts, JasGameConfig gameConfig, CcgActorId ownerId, CcgEntityId characterId, ClientEntity shootingEntity, ProjectileIdFactory projectileIdFactory, EffectIdFactory effectIdFactory, IRandomService randomService, WeaponBalanceComponent weaponBalance, uint shootFrame, uint clientFrame, uint consumedRounds)
        {
            if (!GetProjectileSpawnerView(contexts, shootingEntity, out var projectileSpawnerView))
            {
                return;
            }

            var projectilesCount = shootingEntity.hasProjectilesCount ? shootingEntity.projectilesCount.Value : 0u;
            // Projectile numbers start at 1 and follow the running count: after 10 projectiles,
            // the next shot starts at 11.
            var projectileNumber = projectilesCount + 1;

            // Factories rotate by the shot's first projectile number, and one factory serves the
            // whole shot. With 3 factories, numbers 1, 2, 3 and 4 pick indexes 1, 2, 0 and 1.
            IProjectileFactory projectileFactory = weaponBalance.projectileFactories[projectileNumber % weaponBalance.projectileFactories.Length];
            if (projectileFactory == null)
            {
                return;
            }

            // Each consumed round yields projectilesInRound projectiles, for example 2 rounds × 5
            // = 10. A result of zero means no muzzle and no projectiles.
            uint projectilesCountInShoot = consumedRounds * weaponBalance.projectilesInRound;
            if (projectilesCountInShoot == 0)
            {
                return;
            }
            
            CreateMuzzle(contexts, shootingEntity, projectileFactory, effectIdFactory);
            CreateProjectiles(contexts, gameConfig, ownerId, characterId, shootingEntity, projectileIdFactory, effectIdFactory, randomService, weaponBalance, shootFrame, clientFrame, projectilesCountInShoot, projectileNumber, projectileSpawnerView.ProjectileSpawnPoints, projectileFactory);
            // Advances by the full planned count even when some spawns were skipped, matching the
            // numbers the inner loop used.
            shootingEntity.ReplaceProjectilesCount(projectilesCount + projectilesCountInShoot);
        }

        /// <summary>
        /// Prefers the shooter's own weapon view controller; a projectile-spawned shooter falls
        /// back to its parent projectile's view. When neither is found, an error is logged and the
        /// shot creates nothing, although its rounds were already taken from the clip.
        /// </summary>
        private static bool GetProjectileSpawnerView(Contexts contexts, ClientEntity shootingEntity, out IProjectileSpawner projectileSpawnerView)
        {
            if (shootingEntity.hasView && shootingEntity.view.Controller is IWeaponViewController weaponViewController)
            {
                projectileSpawnerView = weaponViewController;
                return true;
            }
            
            if (shootingEntity.hasProjectileShooting)
            {
                var parentProjectileId = shootingEntity.projectileShooting.parentProjectileId;
                var parentProjectile = contexts.client.GetEntityWithProjectile(parentProjectileId);
                if (parentProjectile.hasView && parentProjectile.view.Controller is IProjectileSpawner projectileSpawner)
                {
                    projectileSpawnerView = projectileSpawner;
                    return true;
                }
            }
            
            Log.Error($"Shooting entity have not a {typeof(IProjectileSpawner)} view:\r\n{LogUtils.DumpSignificantEntity(contexts.client, shootingEntity)}");
            projectileSpawnerView = null;
            return false;
        }
        
        /// <summary>
        /// Spawns projectilesCount projectiles numbered upward from projectileNumber, each credited
        /// to the root weapon. A spawn the resolver rejects is skipped but still uses up its
        /// number.
        /// </summary>
        private static void CreateProjectiles(Contexts contexts, JasGameConfig gameConfig, CcgActorId ownerId, CcgEntityId characterId, ClientEntity shootingEntity, ProjectileIdFactory projectileIdFactory, EffectIdFactory effectIdFactory, IRandomService randomService , WeaponBalanceComponent weaponBalance, uint shootFrame, uint clientFrame, uint projectilesCount, uint projectileNumber, ProjectileSpawnPoints spawnPoints, IProjectileFactory projectileFactory)
        {
            CcgEntityId sourceProjectileIownerId = GetOriginalWeaponId(shootingEntity);
 
            IProjectileSpawnResolver spawnResolver = shootingEntity.projectileSpawnResolver.resolver;
            
            for (int iter = 0; iter < projectilesCount; iter++)
            {
                if (!spawnResolver.TryResolveSpawnInfo(contexts, shootingEntity, spawnPoints, projectileNumber, ref _reusableSpawnInfo))
                {
                    projectileNumber++;
                    continue;
                }

                projectileFactory.CreateProjectile(contexts, gameConfig, projectileIdFactory, effectIdFactory, randomService, ownerId, characterId, sourceProjectileIownerId, weaponBalance, _reusableSpawnInfo, projectileNumber, shootFrame, clientFrame);
                projectileNumber++;
            }
        }

        /// <summary>
        /// Follows ProjectileShooting back to the weapon that started the chain, so projectiles
        /// from projectile-spawned shooters still credit the root weapon; a plain weapon returns
        /// its own id.
        /// </summary>
        public static CcgEntityId GetOriginalWeaponId(this ClientEntity shootingEntity)
        {
            return shootingEntity.hasProjectileShooting
                ? shootingEntity.projectileShooting.parentWeaponId
                : shootingEntity.entityIdentity.value;
        }
        
        private static void CreateMuzzle(Contexts contexts, ClientEntity shootingEntity, IProjectileFactory projectileFactory, EffectIdFactory idFactory)
        {
            projectileFactory.CreateMuzzle(contexts, shootingEntity, idFactory);
        }
        
        /// <summary>
        /// A disabled weapon never fires, and a running burst always finishes regardless of the
        /// Shoot flag. Otherwise the Shoot flag is required, limited by WeaponMaxShotsCount when
        /// present: a maximum of 3 allows shots while the count is 0, 1 or 2.
        /// </summary>
        private static bool IsShooting(this ClientEntity shootingEntity, uint shotsCount)
        {
            if (shootingEntity.isDisabledWeapon)
            {
                return false;
            }
            
            if (shootingEntity.hasWeaponBurstSize)
            {
                return true;
            }

            if (!shootingEntity.isShoot)
            {
                return false;
            }

            if (!shootingEntity.hasWeaponMaxShotsCount)
            {
                return true;
            }

            return shootingEntity.weaponMaxShotsCount.value > shotsCount;
        }
        
        /// <summary>
        /// Spends up to the pending timeout out of deltaTime and adds the spent time to
        /// TimeSinceLastShot. A leftover frame time near zero becomes 0, and a timeout near zero
        /// counts as expired. With no timeout, the whole deltaTime comes back unspent and nothing
        /// is added.
        /// </summary>
        private static bool TickWeaponTimeout(ClientEntity shootingEntity, float deltaTime, out float deltaTimeRemainder)
        {
            if (!shootingEntity.hasWeaponTimeout)
            {
                deltaTimeRemainder = deltaTime;
                return true;
            }

            var once = shootingEntity.weaponTimeout.value;
            var decrement = MathF.Min(once, deltaTime);
            var remainder = once - decrement;

            AddTimeSinceLastShot(shootingEntity, decrement);

            deltaTimeRemainder = deltaTime - decrement;
            if (deltaTimeRemainder.AlmostZero())
            {
                deltaTimeRemainder = 0f;
            }
            
            if (remainder.AlmostZero())
            {
                shootingEntity.RemoveWeaponTimeout();
                return true;
            }

            shootingEntity.ReplaceWeaponTimeout(remainder);
            return false;
        }

        /// <summary>
        /// Changes the field of the existing component in place rather than replacing the
        /// component.
        /// </summary>
        private static void AddTimeSinceLastShot(ClientEntity shootingEntity, float seconds)
        {
            if (!shootingEntity.hasTimeSinceLastShot)
            {
                shootingEntity.AddTimeSinceLastShot(seconds);
                return;
            }
            
            shootingEntity.timeSinceLastShot.seconds += seconds;
        }
    }
}
