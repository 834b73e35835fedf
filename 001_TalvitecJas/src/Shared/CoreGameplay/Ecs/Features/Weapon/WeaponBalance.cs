/*
 * Builds the WeaponBalanceComponent that sets how a weapon or projectile entity shoots, reloads,
 * moves, lives and deals damage. Values come from game config attributes at the weapon's level and
 * perk levels, with prefab or settings values as fallbacks. One public entry point reads a weapon
 * GameObject and its description components. The other reads ProjectileSettings plus shooting
 * settings and shares its result through a cache held on the weapon entity, keyed by balance
 * prefix. Both run their internal builder first and then apply the bot damage modifier of the
 * owner's drop team. WeaponBalanceFromProjectile holds the projectile logic used by both paths,
 * and the GetFrom and GetFloat helpers resolve single attributes.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Linq;
using Talvitec.Jas.Client.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Client.CoreGameplay.Features.Weapons;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Meta.Model.Upgrades;
using Talvitec.Jas.Meta.Model.Utils;
using Talvitec.Jas.Meta.Model.Weapons;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Settings;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Trajectories;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon {
    public static class WeaponBalance {
        /// <summary>
        /// Scales damage for weapons owned by bots that belong to a predefined drop team. If the
        /// owner has no bot component, no drop team name, or the team has no modifier, the balance
        /// comes back unchanged. The product is cast to int, so it truncates: damage 25 with
        /// modifier 0.5 gives 12.5, stored as 12.
        /// </summary>
        private static WeaponBalanceComponent ApplyBotModifications(Contexts contexts, JasGameConfig gameConfig, ClientEntity weapon, WeaponBalanceComponent balance) {
            var owner = contexts.server.GetEntityWithActor(weapon.ownerId.Value);
            if (owner is not { hasBot: true }) return balance;
            if (!owner.bot.dropTeamName.TryGet(out var dropTeamName)) return balance;
            if (gameConfig.PredefinedDropTeams[dropTeamName].BotDamageModifier.TryGet(out var damageModifier)) balance.damage = (int)(balance.damage * damageModifier);

            return balance;
        }

        /// <summary>
        /// Entry point for a weapon built from a GameObject. The bot modifier runs only after the
        /// whole balance is built, so it scales the final damage value, including any damage set
        /// from a projectile view controller.
        /// </summary>
        public static WeaponBalanceComponent AddWeaponBalance(this ClientEntity entityToEnrich, Contexts contexts, JasGameConfig gameConfig, GameObject weaponObject, IWeaponDescription description) {
            var balance = entityToEnrich.AddWeaponBalanceInternal(contexts, gameConfig, weaponObject, description);
            return ApplyBotModifications(contexts, gameConfig, entityToEnrich, balance);
        }

        /// <summary>
        /// Entry point for a projectile entity built from ProjectileSettings. Because the cache is
        /// filled inside the internal builder before this modifier runs, the cache keeps unmodified
        /// damage. A cache hit copies that damage back in and the modifier is applied again, so
        /// each entity is scaled once.
        /// </summary>
        public static WeaponBalanceComponent AddWeaponBalance(this ClientEntity entityToEnrich,
            Contexts contexts,
            JasGameConfig gameConfig,
            CcgEntityId weaponId,
            ProjectileSettings projectileSettings,
            ShootingSettingsDescription projectileShootingSettings) {
            var balance = entityToEnrich.AddWeaponBalanceInternal(contexts, gameConfig, weaponId, projectileSettings, projectileShootingSettings);
            return ApplyBotModifications(contexts, gameConfig, entityToEnrich, balance);
        }

        private static WeaponBalanceComponent AddWeaponBalanceInternal(this ClientEntity entityToEnrich,
            Contexts contexts,
            JasGameConfig gameConfig,
            GameObject weaponObject,
            IWeaponDescription description) {
            // An entity without its own weapon component, such as a spawned projectile, takes the
            // weapon component of the entity found by its original weapon id. That is the source
            // of the level, perk levels and config id used below.
            var weapon = entityToEnrich.hasWeapon ? entityToEnrich.weapon : contexts.client.GetEntityWithEntityIdentity(entityToEnrich.GetOriginalWeaponId()).weapon;
            // Prepare is called before any value is read from the description, so properties such
            // as HitDescriptions and ProjectileFactories are read only after it has run.
            description.Prepare();
            
            var weaponDescription = gameConfig.Weapons[weapon.id];
            // The config entry is looked up by the weapon's id. Every attribute read below
            // resolves against it at the weapon's current level and perk levels.
            var balance = entityToEnrich.GetOrAdd<WeaponBalanceComponent>();

            #region Set up generic stats from the old style balance settings.

            balance.hit = description.HitDescriptions;
            balance.shootingSpeed = description.CreateShootingSpeed(weaponDescription, weapon.level, weapon.perksLevels);
            balance.burst = description.CreateBurstSettings(weaponDescription, weapon.level, weapon.perksLevels);
            balance.reloadAllowsShoot = description.ReloadAllowsShoot;
            balance.lockRotation = description.LockRotation;
            balance.dontShootWithoutTarget = description.DontShootWithoutTarget;

            // Each of these uses the AttributeValueDefinition overload of GetFrom, so the
            // description supplies both the config key and how the value is read.
            balance.damage = weapon.GetFrom(weaponDescription, description.Damage);
            balance.delayBeforeShot = weapon.GetFrom(weaponDescription, description.BeforeShotDelay);
            balance.reloadRoundsPerIteration = weapon.GetFrom(weaponDescription, description.ReloadRoundsPerIteration);
            balance.reloadIterationTime = weapon.GetFrom(weaponDescription, description.ReloadIterationTime);
            balance.aimDistance = weapon.GetFrom(weaponDescription, description.AimDistance);
            balance.clipSize = weapon.GetFrom(weaponDescription, description.ClipSize);

            balance.roundsPerShot = weapon.GetFrom(weaponDescription, description.RoundsPerShot);
            balance.projectilesInRound = weapon.GetFrom(weaponDescription, description.ProjectilesInRound);
            balance.strayFactorHorizontal = weapon.GetFrom(weaponDescription, description.StrayFactorHorizontal);
            balance.strayFactorVertical = weapon.GetFrom(weaponDescription, description.StrayFactorVertical);
            balance.randomization = description.Randomization;

            var projectileDescription = weaponObject.GetComponent<SimpleProjectileDescription>();
            // A simple projectile description gives a constant speed from its own speed attribute.
            if (projectileDescription != null) balance.constantSpeed = new ConstantSpeed(weapon.GetFrom(weaponDescription, projectileDescription.SpeedAttr));

            var homingSettings = weaponObject.GetComponent<HomingProjectileDescription>();
            // This check runs after the simple projectile one, so when both components exist the
            // homing speed replaces the constant speed set above. Here the speed comes from the
            // ProjectileSpeed key, with the prefab's original trajectory speed as the fallback.
            if (homingSettings != null) {
                balance.constantSpeed = new ConstantSpeed(weapon.GetFloat(weaponDescription, MetaPredefinedAttributes.Weapon.ProjectileSpeed, homingSettings.OriginalTrajectorySpeed));
                EnrichHomingSettings(weapon, weaponDescription, balance, MetaPredefinedAttributes.Weapon, homingSettings);
            }

            // A custom range of zero or less means none is set, and the weapon's aim distance is
            // used instead. For example, a CustomRange of 0 with an aim distance of 15 stores 15
            // in customRange.
            var aimDistance = weapon.GetFrom(weaponDescription, description.CustomRange);

            if (aimDistance <= 0f) aimDistance = balance.aimDistance;

            var lifeCycleProvider = weaponObject.GetComponent<ProjectileDescriptionBase>();
            if (lifeCycleProvider != null) {
                // The config can override the prefab's lifecycle kind through an enum-valued
                // attribute. Without a config value, the prefab's controlKind is used.
                var controlKind = weapon.GetFrom(weaponDescription,
                                                 MetaPredefinedAttributes.Weapon.Lifecycle,
                                                 value => value.AsEnum<ProjectileControlKind>(),
                                                 lifeCycleProvider.controlKind);
                var lifecycleValue = weapon.GetFloat(weaponDescription, MetaPredefinedAttributes.Weapon.LifecycleValue, lifeCycleProvider.lifeCycleValue);

                // A distance lifecycle of 0.001 or less is treated as unset and becomes 1000, so a
                // value of 0 yields a 1000-unit range while 25 stays 25. Any kind other than
                // Distance or TimeToLive throws.
                balance.projectileLifeCycle = controlKind switch {
                    ProjectileControlKind.Distance => new ProjectileLifeByDistance(lifecycleValue <= 0.001 ? 1000 : lifecycleValue),
                    ProjectileControlKind.TimeToLive => new ProjectileLifeByTime(lifecycleValue),
                    _ => throw new InvalidOperationException($"Unexpected projectile lifecycle kind: {controlKind}")
                };
            }

            // A prefab with AoE damage settings gets an area resolver whose radius and obstacle
            // rule can be overridden by config. destroyOnEndOfLifeCycle always comes from the
            // prefab. Without that component, hits resolve at a single point.
            var aoeSettings = weaponObject.GetComponent<Talvitec.Jas.Client.CoreGameplay.Features.Weapons.AoeDamageSettings>();
            if (aoeSettings != null) {
                balance.hitResolverFactory = new AoeHitResolverFactory(
                    new Projectiles.AoeDamageSettings(weapon.GetFloat(weaponDescription, MetaPredefinedAttributes.Weapon.AoeRadius, aoeSettings.radius),
                                                      weapon.GetFrom(weaponDescription,
                                                                     MetaPredefinedAttributes.Weapon.AoeIgnoreObstacles,
                                                                     value => value.AsBool(),
                                                                     aoeSettings.ignoreObstacles),
                                                      aoeSettings.destroyOnEndOfLifeCycle));
            }
            else {
                balance.hitResolverFactory = PointHitResolverFactory.Instance;
            }

            balance.customRange = aimDistance;
            // Projectile factories are read from the description, not from config.
            balance.projectileFactories = description.ProjectileFactories;

            #endregion

            #region Set up additional balance for projectile

            // When the view controller carries projectile settings, WeaponBalanceFromProjectile
            // runs after the values above. It overwrites hit rules, damage, speed, homing,
            // lifecycle and hit resolver. It gets no shooting settings, so the shooting, reload,
            // clip and stray values from the description are kept.
            var projectileComponent = weaponObject.GetComponent<WeaponViewController>();
            if (projectileComponent != null && projectileComponent.projectile != null) {
                var projectile = projectileComponent.projectile;
                // A blank balancePrefix reads the plain weapon keys. Any other prefix reads the
                // prefixed variants, so one weapon config can hold separate values for each
                // projectile.
                var keys = string.IsNullOrWhiteSpace(projectile.balancePrefix) ? MetaPredefinedAttributes.Weapon : MetaPredefinedAttributes.Weapon.With(projectile.balancePrefix);

                WeaponBalanceFromProjectile(balance, projectile, Maybe<ShootingSettingsDescription>.None, weaponDescription, weapon, keys);
            }

            #endregion

            return balance;
        }

        /// <summary>
        /// Used as the cache key when a projectile has no balance prefix, because a Dictionary with
        /// string keys does not accept null as a key.
        /// </summary>
        private const string NullPrefix = "$$null";

        private static WeaponBalanceComponent AddWeaponBalanceInternal(this ClientEntity entityToEnrich,
            Contexts contexts,
            JasGameConfig gameConfig,
            CcgEntityId weaponId,
            ProjectileSettings projectileSettings,
            ShootingSettingsDescription projectileShootingSettings) {
            // The weapon entity found by weaponId supplies the weapon component and also holds the
            // balance cache, so every projectile of one weapon shares it.
            var ownerEntity = contexts.client.GetEntityWithEntityIdentity(weaponId);
            var weapon = ownerEntity.weapon;

            // The cache is keyed only by the projectile's balance prefix. On a hit, the cached
            // values are copied into this entity's component and no config lookup is made.
            if (TryGetBalanceFromCache(ownerEntity, projectileSettings.balancePrefix, out var cachedBalance))
                return CopyCachedBalance(entityToEnrich, cachedBalance);

            var weaponDescription = gameConfig.Weapons[weapon.id];
            var keys = MetaPredefinedAttributes.Weapon.With(projectileSettings.balancePrefix);
            var balance = entityToEnrich.GetOrAdd<WeaponBalanceComponent>();

            // Shooting settings are passed as Some, so the shooting and reload section of
            // WeaponBalanceFromProjectile runs on this path.
            WeaponBalanceFromProjectile(balance, projectileSettings, Maybe.Some(projectileShootingSettings), weaponDescription, weapon, keys);

            // Storing happens before the bot modifier is applied by the caller, so the cached copy
            // holds unmodified values.
            AddBalanceToCache(ownerEntity, projectileSettings.balancePrefix, balance);
            return balance;
        }

        /// <summary>
        /// Builds homing launch settings for the GameObject path. Each of the seven values is read
        /// from its homing key in the given key set, falling back to the matching value on the
        /// homing prefab component.
        /// </summary>
        private static void EnrichHomingSettings(WeaponComponent wc, UpgradableItemDescriptionTrait wd, WeaponBalanceComponent balance, MetaPredefinedAttributes.WeaponKeys keys, HomingProjectileDescription projectileSettings) {
            balance.homingSettings = new HomingLaunchSettings(wc.GetFloat(wd, keys.HomingOriginalTrajectoryTime, projectileSettings.OriginalTrajectoryTime),
                                                              wc.GetFloat(wd, keys.HomingMaxDistancePredict, projectileSettings.MaxDistancePredict),
                                                              wc.GetFloat(wd, keys.HomingMinDistancePredict, projectileSettings.MinDistancePredict),
                                                              wc.GetFloat(wd, keys.HomingMaxTimePrediction, projectileSettings.MaxTimePrediction),
                                                              wc.GetFloat(wd, keys.HomingMinRotationSpeed, projectileSettings.MinRotateSpeed),
                                                              wc.GetFloat(wd, keys.HomingMaxRotationSpeed, projectileSettings.MaxRotateSpeed),
                                                              wc.GetFloat(wd, keys.HomingAimPointRadiusDispersion, projectileSettings.AimPointRadiusDispersion));
        }

        /// <summary>
        /// Fills the projectile part of a balance from ProjectileSettings, reading every value
        /// under projectileKeys with the settings' value as the fallback. When shooting settings
        /// are given, it also fills the shooting, reload, clip and stray values under the shooting
        /// settings' own prefix. Fields the selections don't reach keep whatever the component held
        /// before.
        /// </summary>
        private static void WeaponBalanceFromProjectile(WeaponBalanceComponent balance,
            ProjectileSettings projectileSettings,
            Maybe<ShootingSettingsDescription> projectileShootingSettingsOpt,
            WeaponDescription weaponConfig,
            WeaponComponent weapon,
            MetaPredefinedAttributes.WeaponKeys projectileKeys) {
            #region projectile holds on attributes: damage, hit rules, speed settings, launch settings, lifecycle, aoe

            balance.hit = projectileSettings.hitRules;

            // The damage attribute is read as an int. Without it, the settings' damage is used.
            balance.damage = weapon.GetFrom(weaponConfig, projectileKeys.Damage, a => a.AsInt(), projectileSettings.damage);

            // Selection 0 is constant speed. It reads the ProjectileSpeed key from projectileKeys,
            // like the dynamic and homing values. Values other than 0 and 1 set neither speed.
            if (projectileSettings.speedSettings.selected == ProjectileSpeedSettings.ConstantSpeedKey) balance.constantSpeed = new ConstantSpeed(weapon.GetFloat(weaponConfig, projectileKeys.ProjectileSpeed, projectileSettings.speedSettings.constant.speed));

            // Only selection 1 builds a dynamic speed. The speed curve always comes from the
            // settings, while the start speed, end speed and change time can each be overridden by
            // config.
            if (projectileSettings.speedSettings.selected == ProjectileSpeedSettings.DynamicSpeedKey) {
                var @dynamic = projectileSettings.speedSettings.@dynamic;
                balance.dynamicSpeed = new DynamicSpeed(
                    @dynamic.speedCurve,
                    weapon.GetFloat(weaponConfig, projectileKeys.DynamicStartSpeed, @dynamic.startSpeed),
                    weapon.GetFloat(weaponConfig, projectileKeys.DynamicEndSpeed, @dynamic.endSpeed),
                    weapon.GetFloat(weaponConfig, projectileKeys.DynamicSpeedChangeTime, @dynamic.speedChangeTime));
            }

            // Every launch selection other than simple is treated as homing. Its seven parameters
            // are resolved in the same way as in EnrichHomingSettings.
            if (projectileSettings.launchSettings.selected != ProjectileLaunchSettings.SimpleLaunchKey) {
                IHomingSettings homingSettings = projectileSettings.launchSettings.homing;
                balance.homingSettings = new HomingLaunchSettings(weapon.GetFloat(weaponConfig, projectileKeys.HomingOriginalTrajectoryTime, homingSettings.OriginalTrajectoryTime),
                                                                  weapon.GetFloat(weaponConfig, projectileKeys.HomingMaxDistancePredict, homingSettings.MaxDistancePredict),
                                                                  weapon.GetFloat(weaponConfig, projectileKeys.HomingMinDistancePredict, homingSettings.MinDistancePredict),
                                                                  weapon.GetFloat(weaponConfig, projectileKeys.HomingMaxTimePrediction, homingSettings.MaxTimePrediction),
                                                                  weapon.GetFloat(weaponConfig, projectileKeys.HomingMinRotationSpeed, homingSettings.MinRotateSpeed),
                                                                  weapon.GetFloat(weaponConfig, projectileKeys.HomingMaxRotationSpeed, homingSettings.MaxRotateSpeed),
                                                                  weapon.GetFloat(weaponConfig, projectileKeys.HomingAimPointRadiusDispersion, homingSettings.AimPointRadiusDispersion));
            }

            // Every lifecycle selection other than distance is treated as time to live. The
            // fallback value is the settings' distance or lifetime in seconds, to match the chosen
            // kind.
            var projectileKind = projectileSettings.lifeCycle.selected == ProjectileLifecycleSettings.DistanceKey
                ? ProjectileControlKind.Distance
                : ProjectileControlKind.TimeToLive;
            var lifeCycleValue = projectileSettings.lifeCycle.selected == ProjectileLifecycleSettings.DistanceKey
                ? projectileSettings.lifeCycle.distance.distance
                : projectileSettings.lifeCycle.time.lifeTimeSeconds;

            // Config can override both the kind and the value. When it overrides only the kind,
            // the settings' value is still used, even though it was chosen for the other kind.
            var controlKind = weapon.GetFrom(
                weaponConfig,
                projectileKeys.Lifecycle,
                value => value.AsEnum<ProjectileControlKind>(),
                projectileKind);
            var lifecycleValue = weapon.GetFloat(weaponConfig, projectileKeys.LifecycleValue, lifeCycleValue);

            balance.projectileLifeCycle = controlKind switch {
                ProjectileControlKind.Distance => new ProjectileLifeByDistance(lifecycleValue <= 0.001 ? 1000 : lifecycleValue),
                ProjectileControlKind.TimeToLive => new ProjectileLifeByTime(lifecycleValue),
                _ => throw new InvalidOperationException($"Unexpected projectile lifecycle kind: {controlKind}")
            };

            // The point damage selection uses the shared point resolver. Any other selection
            // builds an AoE resolver from the settings' aoeDamage, where radius and the obstacle
            // rule can be overridden by config.
            if (projectileSettings.hitDamage.selected == ProjectileDamageSettings.PointDamageKey) {
                balance.hitResolverFactory = PointHitResolverFactory.Instance;
            }
            else {
                var aoeSettings = projectileSettings.hitDamage.aoeDamage;
                balance.hitResolverFactory = new AoeHitResolverFactory(
                    new Projectiles.AoeDamageSettings(weapon.GetFloat(weaponConfig, projectileKeys.AoeRadius, aoeSettings.radius),
                                                      weapon.GetFrom(weaponConfig,
                                                                     projectileKeys.AoeIgnoreObstacles,
                                                                     value => value.AsBool(),
                                                                     aoeSettings.ignoreObstacles),
                                                      aoeSettings.destroyOnEndOfLifeCycle));
            }

            #endregion

            if (projectileShootingSettingsOpt.TryGet(out var projectileSettingsOfShootingAndReload)) {
                // These keys use the shooting settings' own balancePrefix, which can differ from
                // the projectile's prefix used for the values above.
                var projectileSettingsKeys = MetaPredefinedAttributes.Weapon.With(projectileSettingsOfShootingAndReload.balancePrefix);

                balance.shootingSpeed = projectileSettingsOfShootingAndReload.CreateShootingSpeed(weaponConfig, projectileSettingsKeys, weapon.level, weapon.perksLevels);
                balance.burst = projectileSettingsOfShootingAndReload.CreateBurstSettings(weaponConfig, projectileSettingsKeys, weapon.level, weapon.perksLevels);
                // Integer attributes are read with AsInt and cast to uint, and fractional ones are
                // read as double and narrowed to float, each falling back to the matching field of
                // the shooting settings.
                balance.delayBeforeShot = weapon.GetFrom(weaponConfig, projectileSettingsKeys.DelayBeforeShot, a => (float)a.AsDouble(), projectileSettingsOfShootingAndReload.beforeShotDelay);

                balance.reloadRoundsPerIteration = weapon.GetFrom(weaponConfig, projectileSettingsKeys.ReloadRoundsPerIteration, a => (uint)a.AsInt(), projectileSettingsOfShootingAndReload.reloadRoundsPerTick);
                balance.reloadIterationTime = weapon.GetFrom(weaponConfig, projectileSettingsKeys.ReloadIterationTime, a => (float)a.AsDouble(), projectileSettingsOfShootingAndReload.reloadIterationTime);

                balance.clipSize = weapon.GetFrom(weaponConfig, projectileSettingsKeys.ClipSize, a => (uint)a.AsInt(), projectileSettingsOfShootingAndReload.clipCapacity);

                balance.roundsPerShot = weapon.GetFrom(weaponConfig, projectileSettingsKeys.RoundsPerShot, a => (uint)a.AsInt(), projectileSettingsOfShootingAndReload.roundsPerShot);
                balance.projectilesInRound = weapon.GetFrom(weaponConfig, projectileSettingsKeys.ProjectilesInRound, a => (uint)a.AsInt(), projectileSettingsOfShootingAndReload.projectilesPerShot);
                balance.strayFactorHorizontal = weapon.GetFrom(weaponConfig, projectileSettingsKeys.StrayFactorHorizontal, a => (float)a.AsDouble(), projectileSettingsOfShootingAndReload.strayFactorHorizontal);
                balance.strayFactorVertical = weapon.GetFrom(weaponConfig, projectileSettingsKeys.StrayFactorVertical, a => (float)a.AsDouble(), projectileSettingsOfShootingAndReload.strayFactorVertical);
                // A null randomization becomes None rather than Some(null).
                balance.randomization = projectileSettingsOfShootingAndReload.randomization == null ? Maybe<ProjectileRandomizationSettings>.None : Maybe.Some(projectileSettingsOfShootingAndReload.randomization);
                balance.projectileFactories = projectileSettingsOfShootingAndReload.ProjectileFactories;

                balance.reloadAllowsShoot = projectileSettingsOfShootingAndReload.reloadAllowsShooting;
                // These three are fixed on this path: rotation is never locked, aim distance is
                // int.MaxValue, and shooting does not wait for a target.
                balance.lockRotation = false;
                balance.aimDistance = int.MaxValue;
                balance.dontShootWithoutTarget = false;
            }
        }

        #region Balance sharing

        /// <summary>
        /// Returns false with a null balance when the entity has never had a cache component.
        /// Otherwise it looks up the prefix, mapping null to NullPrefix.
        /// </summary>
        private static bool TryGetBalanceFromCache(ClientEntity entity, string prefix, out WeaponBalanceComponent cachedBalance) {
            if (!entity.hasWeaponBalanceCache) {
                cachedBalance = null;
                return false;
            }

            return entity.weaponBalanceCache.values.TryGetValue(prefix ?? NullPrefix, out cachedBalance);
        }

        private static void AddBalanceToCache(ClientEntity cacheHolder, string prefix, WeaponBalanceComponent balanceComponent) {
            // The cache component is added lazily on first store. A later store under the same
            // prefix replaces the earlier entry.
            if (!cacheHolder.hasWeaponBalanceCache) cacheHolder.AddWeaponBalanceCache(new Dictionary<string, WeaponBalanceComponent>());

            // A separate component instance is cached instead of the entity's own one. Later
            // writes to the entity's balance fields, such as the bot damage modifier, therefore do
            // not change the cached values.
            var copy = cacheHolder.CreateComponent<WeaponBalanceComponent>(ClientComponentsLookup.WeaponBalance);
            CopyBalance(balanceComponent, copy);

            cacheHolder.weaponBalanceCache.values[prefix ?? NullPrefix] = copy;
        }

        #endregion

        #region Assist methods

        /// <summary>
        /// Resolves a description-defined attribute at the weapon's level and perk levels, leaving
        /// the reading and fallback to the description type.
        /// </summary>
        private static TValue GetFrom<TValue>(this WeaponComponent weaponComponent, UpgradableItemDescriptionTrait weaponDescription, AttributeValueDefinition<TValue> attributeValueDefinition) {
            return weaponDescription.GetActualValue(weaponComponent.level, weaponComponent.perksLevels, attributeValueDefinition);
        }

        /// <summary>
        /// Looks up a config value by key at the weapon's level and perk levels and reads it as
        /// double narrowed to float. If the lookup yields no value, defaultValue is returned.
        /// </summary>
        private static float GetFloat(this WeaponComponent weaponComponent, UpgradableItemDescriptionTrait weaponDescription, BundleKey key, float defaultValue) {
            return weaponDescription.GetActualValue(weaponComponent.level, weaponComponent.perksLevels, key)
                                    .Map(value => (float)value.AsDouble())
                                    .GetOrElse(defaultValue);
        }

        /// <summary>
        /// General form of GetFloat: the found value is converted with f, and defaultValue is
        /// returned when there is none.
        /// </summary>
        private static TValue GetFrom<TValue>(this WeaponComponent weaponComponent, UpgradableItemDescriptionTrait weaponDescription, BundleKey key, Func<BundleValue, TValue> f, TValue defaultValue) {
            var value = weaponDescription.GetActualValue(weaponComponent.level, weaponComponent.perksLevels, key);
            return value.Map(f).GetOrElse(defaultValue);
        }

        /// <summary>
        /// Copies a cached balance into the entity's own component and returns that component, not
        /// the cached instance.
        /// </summary>
        private static WeaponBalanceComponent CopyCachedBalance(ClientEntity entity, WeaponBalanceComponent cachedBalance) {
            var balance = entity.GetOrAdd<WeaponBalanceComponent>();
            CopyBalance(cachedBalance, balance);
            return balance;
        }

        /// <summary>
        /// Copies the balance field by field. A field that is not listed here keeps the
        /// destination's previous value, both on a cache hit and in the cached copy.
        /// </summary>
        private static void CopyBalance(WeaponBalanceComponent source, WeaponBalanceComponent destination) {
            destination.damage = source.damage;
            destination.hit = source.hit;

            destination.shootingSpeed = source.shootingSpeed;
            destination.reloadAllowsShoot = source.reloadAllowsShoot;
            destination.delayBeforeShot = source.delayBeforeShot;
            destination.burst = source.burst;

            destination.lockRotation = source.lockRotation;

            destination.reloadRoundsPerIteration = source.reloadRoundsPerIteration;
            destination.reloadIterationTime = source.reloadIterationTime;

            destination.aimDistance = source.aimDistance;
            destination.clipSize = source.clipSize;
            destination.dontShootWithoutTarget = source.dontShootWithoutTarget;

            destination.roundsPerShot = source.roundsPerShot;
            destination.projectilesInRound = source.projectilesInRound;

            destination.customRange = source.customRange;

            destination.strayFactorHorizontal = source.strayFactorHorizontal;
            destination.strayFactorVertical = source.strayFactorVertical;

            destination.projectileFactories = source.projectileFactories;

            destination.constantSpeed = source.constantSpeed;
            destination.dynamicSpeed = source.dynamicSpeed;
            destination.homingSettings = source.homingSettings;

            destination.projectileLifeCycle = source.projectileLifeCycle;

            destination.hitResolverFactory = source.hitResolverFactory;

            destination.randomization = source.randomization;
        }

        #endregion
    }
}
