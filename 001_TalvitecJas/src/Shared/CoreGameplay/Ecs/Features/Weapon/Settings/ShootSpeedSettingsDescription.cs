/*
 * Turns a weapon's serialized shoot-speed choice into the WeaponShootingSpeedSettings used in
 * combat. The selected key picks one of two branches. The constant branch resolves a single time
 * between shots from the weapon's level and perks, and falls back to the serialized value when
 * none is found. The variable branch resolves five upgradable float attributes and passes them on
 * with the speed-scale function and the reset flag. The attribute definitions for the variable
 * branch are built on the first variable call and then kept on the instance, so later calls reuse
 * them.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Meta.Model;
using static Talvitec.Jas.Meta.Model.MetaPredefinedAttributes;
using Talvitec.Jas.Meta.Model.Upgrades;
using Talvitec.Jas.Meta.Model.Weapons;
using Talvitec.Jas.Shared.EditorExtensions;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Settings
{
    [Serializable]
    public class ShootSpeedSettingsDescription
    {
        public const int ConstantSpeedKey = 0;
        public const int VariableSpeedKey = 1;

        /// <summary>
        /// Holds ConstantSpeedKey or VariableSpeedKey, and the Choice attributes tie each
        /// sub-description to one key. Any value other than ConstantSpeedKey takes the variable
        /// branch in ToCoreSettings.
        /// </summary>
        [SerializeField] public int selected;
        [SerializeField] [Choice(ConstantSpeedKey)] public ConstantShootSpeedSettingsDescription constant;
        [SerializeField] [Choice(VariableSpeedKey)] public VariableShootSpeedSettingsDescription variable;

        /// <summary>
        /// Cached attribute definitions, each pairing a WeaponKeys key with the matching default
        /// from the variable description. InitAttributeDefinitions fills them once.
        /// </summary>
        private AttributeValueDefinition<float> _timeScalePoints;
        private AttributeValueDefinition<float> _timeScalePointsUpSpeed;
        private AttributeValueDefinition<float> _timeScalePointsDownSpeed;
        private AttributeValueDefinition<float> _minTimeBetweenShots;
        private AttributeValueDefinition<float> _maxTimeBetweenShots;
        private bool _initialized;

        public WeaponShootingSpeedSettings ToCoreSettings(WeaponDescription weaponConfig,
            WeaponKeys weaponKeys, int weaponLevel, IReadOnlyDictionary<int, int> weaponPerksLevels)
        {
            // In constant mode the scale function always returns 1, the three time-scale point
            // values are 0 and the reset flag is false. Min and max time between shots are both
            // the one resolved value.
            if (selected == ConstantSpeedKey)
            {
                // GetActualValue yields an optional value. When one is present it is converted
                // from double to float; otherwise the serialized constant is used.
                var fixTimeBetweenShots = UpgradableItemDescriptionTraitLogic.GetActualValue(weaponConfig,
                    weaponLevel,
                    weaponPerksLevels, weaponKeys.TimeBetweenShots)
                    .Map(value => (float)value.AsDouble())
                    .GetOrElse(constant.timeBetweenShots);
                return new WeaponShootingSpeedSettings(_ => 1, 0, 0, 0,
                    fixTimeBetweenShots, fixTimeBetweenShots, false);
            }

            // This must run before the GetActualValue calls below, because they read the cached
            // definitions.
            InitAttributeDefinitions(weaponKeys);

            return new WeaponShootingSpeedSettings(variable.speedScale.Evaluate,
                UpgradableItemDescriptionTraitLogic.GetActualValue(weaponConfig, weaponLevel, weaponPerksLevels,
                    _timeScalePoints),
                UpgradableItemDescriptionTraitLogic.GetActualValue(weaponConfig, weaponLevel, weaponPerksLevels,
                    _timeScalePointsUpSpeed),
                UpgradableItemDescriptionTraitLogic.GetActualValue(weaponConfig, weaponLevel, weaponPerksLevels,
                    _timeScalePointsDownSpeed),
                UpgradableItemDescriptionTraitLogic.GetActualValue(weaponConfig, weaponLevel, weaponPerksLevels,
                    _minTimeBetweenShots),
                UpgradableItemDescriptionTraitLogic.GetActualValue(weaponConfig, weaponLevel, weaponPerksLevels,
                    _maxTimeBetweenShots), variable.resetSpeedAfterReloading);
        }

        private void InitAttributeDefinitions(WeaponKeys keys)
        {
            // Once built, the definitions keep the keys and defaults from the first call. A later
            // call with other WeaponKeys, or after the variable description changes, does not
            // rebuild them.
            if (_initialized)
            {
                return;
            }

            _timeScalePoints =
                new AttributeValueDefinition<float>(keys.TimeScalePoints, variable.timeScalePoints,
                    value => (float)value.AsDouble());

            _timeScalePointsUpSpeed =
                new AttributeValueDefinition<float>(keys.TimeScalePointsUpSpeed, variable.timeScalePointsUpSpeed,
                    value => (float)value.AsDouble());

            _timeScalePointsDownSpeed =
                new AttributeValueDefinition<float>(keys.TimeScalePointsDownSpeed, variable.timeScalePointsDownSpeed,
                    value => (float)value.AsDouble());

            _minTimeBetweenShots =
                new AttributeValueDefinition<float>(keys.MinTimeBetweenShots, variable.minTimeBetweenShots,
                    value => (float)value.AsDouble());

            _maxTimeBetweenShots =
                new AttributeValueDefinition<float>(keys.MaxTimeBetweenShots, variable.maxTimeBetweenShots,
                    value => (float)value.AsDouble());

            _initialized = true;
        }
    }

    [Serializable]
    public class ConstantShootSpeedSettingsDescription
    {
        /// <summary>
        /// Used when the weapon's level and perks give no TimeBetweenShots value.
        /// </summary>
        [SerializeField] public float timeBetweenShots = 0.1f;
    }
}
