/*
 * A ScriptableObject that describes how a weapon shoots: clip size, rounds and projectiles per
 * shot, spread, reload, randomization, burst and shooting speed. Burst and speed settings are
 * resolved against the weapon's level and perk levels through WeaponDescription, with the asset's
 * own values as fallback. Projectile factories are built lazily from the projectile assets and
 * cached for the lifetime of the loaded asset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static Talvitec.Jas.Meta.Model.MetaPredefinedAttributes;
using Talvitec.Jas.Meta.Model.Upgrades;
using Talvitec.Jas.Meta.Model.Weapons;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles;
using Talvitec.Jas.Shared.EditorExtensions;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;
using UnityEngine.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Settings {
    [CreateAssetMenu(fileName = "ShootingSettingsDescription", menuName = "JAS/Shooting setting")]
    public class ShootingSettingsDescription : ScriptableObject {
        public string balancePrefix;

        /// <summary>
        /// Клипсайз без апгрейдов
        /// </summary>
        [Range(1, 10000)] public uint clipCapacity = 100;

        /// <summary>
        /// FormerlySerializedAs lets Unity load values saved under the old capitalized field names.
        /// </summary>
        [FormerlySerializedAs("RoundsPerShot")] [Range(1, 1000)] public uint roundsPerShot = 1;

        [FormerlySerializedAs("ProjectilesPerShot")] [Range(1, 100)]
        public uint projectilesPerShot = 1;

        [SerializeField] public float beforeShotDelay;
        [FormerlySerializedAs("StrayFactorHorizontal")] [Range(0f, 10f)] public float strayFactorHorizontal = 1f;
        [FormerlySerializedAs("StrayFactorVertical")] [Range(0f, 10f)] public float strayFactorVertical = 1f;

        [SerializeField] public bool reloadAllowsShooting;

        /// <summary>
        /// Range limits inspector editing to 0–60; the default is 5.
        /// </summary>
        [Range(0f, 60f)]
        public float reloadIterationTime = 5;

        /// <summary>
        /// The Range attribute keeps this at 1 or more in the inspector.
        /// </summary>
        [Range(1, 1000)] public uint reloadRoundsPerTick = 1;

        /// <summary>
        /// Holds the spread radius and speed scale range applied to projectiles of each shot.
        /// </summary>
        [SerializeField] public ProjectileRandomizationSettings randomization;

        /// <summary>
        /// Fallback burst size when the weapon has no burst attribute. A resolved size of 0 or 1
        /// turns burst mode off in CreateBurstSettings.
        /// </summary>
        [Header("Burst")] public uint burstSize;
        /// <summary>
        /// Fallback delay used only when a burst is active and the weapon defines no delay
        /// attribute.
        /// </summary>
        [SerializeField] public float burstShotDelay;

        [Header("Shooing speed settings")]
        [SerializeField]
        [OneOf]
        public ShootSpeedSettingsDescription shootSpeed;

        [Tooltip("Provides a set of projectiles which was sequence spawned of each shot")]
        [SerializeField]
        public ProjectileSettings[] projectiles;

        /// <summary>
        /// NonSerialized, so Unity never saves the cache; it is rebuilt on the first request after
        /// the asset loads.
        /// </summary>
        [NonSerialized] private IProjectileFactory[] _projectileFactories;

        /// <summary>
        /// Every read returns the same cached array instance once it has been built.
        /// </summary>
        public IProjectileFactory[] ProjectileFactories => GetProjectileFactories();

        /// <summary>
        /// Passes the weapon description, keys, level and perk levels straight to the chosen shoot
        /// speed option, which performs the resolution.
        /// </summary>
        public WeaponShootingSpeedSettings CreateShootingSpeed(WeaponDescription weaponConfig,
            WeaponKeys weaponKeys,
            int weaponLevel,
            IReadOnlyDictionary<int, int> weaponPerksLevels) {
            return shootSpeed.ToCoreSettings(
                weaponConfig,
                weaponKeys,
                weaponLevel,
                weaponPerksLevels);
        }

        /// <summary>
        /// Looks up the burst size attribute for this level and these perks, falling back to
        /// burstSize when the attribute is absent, and returns None for sizes 0 or 1. Otherwise it
        /// resolves the shot delay the same way. For example, a size attribute of 3 with no delay
        /// attribute gives a description of size 3 using the asset's burstShotDelay.
        /// </summary>
        public Maybe<WeaponBurstModeDescription> CreateBurstSettings(WeaponDescription weaponConfig,
            WeaponKeys weaponKeys,
            int weaponLevel,
            IReadOnlyDictionary<int, int> weaponPerksLevels) {
            var burstSizeActual = weaponConfig.GetActualValue(
                weaponLevel,
                perksLevels: weaponPerksLevels,
                attribute: weaponKeys.BurstSize
            ).Map(a => (uint)a.AsInt()).GetOrElse(burstSize);

            if (burstSizeActual <= 1) {
                return Maybe<WeaponBurstModeDescription>.None;
            }

            // Resolved only after the size check, so a weapon without bursts never looks up the
            // delay attribute.
            var burstShotDelayActual = weaponConfig.GetActualValue(
                weaponLevel,
                perksLevels: weaponPerksLevels,
                attribute: weaponKeys.BurstShotDelay
            ).Map(a => (float)a.AsDouble()).GetOrElse(burstShotDelay);

            return Maybe.Some(new WeaponBurstModeDescription(
                burstSizeActual,
                burstShotDelayActual));
        }

        /// <summary>
        /// Builds the array on the first call and returns that same array afterwards, so edits to
        /// projectiles made after the first call are not picked up by this instance. Select throws
        /// if projectiles is null.
        /// </summary>
        private IProjectileFactory[] GetProjectileFactories() {
            if (_projectileFactories != null) {
                return _projectileFactories;
            }

            // Creates one ProjectilesFactory per settings asset, keeping the order of the
            // projectiles array.
            _projectileFactories = projectiles
                .Select<ProjectileSettings, IProjectileFactory>(a => new ProjectilesFactory(a))
                .ToArray();
            return _projectileFactories;
        }
    }
}
