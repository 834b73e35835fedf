/*
 * Chooses which shooting-speed settings a weapon gets, based on the components on its GameObject.
 * A constant-speed component takes priority over the curve-based one, and with neither a fixed
 * default is returned.
 */
using System.Collections.Generic;
using Talvitec.Jas.Meta.Model.Weapons;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views
{
    public static class WeaponShootingSpeedFactory
    {
        /// <summary>
        /// Fully qualified because this namespace also has a MonoBehaviour named
        /// WeaponShootingSpeedSettings.
        /// </summary>
        public static Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponShootingSpeedSettings CreateShootingSpeed(
            GameObject gameObject,
            WeaponDescription weaponDescription,
            int level,
            IReadOnlyDictionary<int, int> perksLevels)
        {
            var constComponent = gameObject.GetComponent<WeaponConstShootingSpeedSettings>();
            if (constComponent != null)
            {
                return constComponent.CreateShootingSpeedSettings(weaponDescription, level, perksLevels);
            }
            
            // Checked only when no constant component exists. With neither component present, the
            // result uses a scale that always returns 1, zero for every numeric field, and no
            // reset after reloading.
            var component = gameObject.GetComponent<WeaponShootingSpeedSettings>();
            if (component != null)
            {
                return component.CreateShootingSpeedSettings(weaponDescription, level, perksLevels);
            }

            //default
            return new Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponShootingSpeedSettings(_ => 1f, 0, 0, 0, 0, 0, false);
        }
    }
}
