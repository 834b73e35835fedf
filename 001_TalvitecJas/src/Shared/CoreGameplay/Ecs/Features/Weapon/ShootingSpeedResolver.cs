/*
 * Turns a weapon's shooting time points into a shot delay. The points map to a 0–1 time scale, the
 * settings turn that into a speed scale, and Lerp, which clamps that scale to 0–1, blends the
 * delay from MaxTimeBetweenShots at 0 to MinTimeBetweenShots at 1.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon
{
    public static class ShootingSpeedResolver
    {
        public static float GetWeaponShootDelay(ClientEntity weapon, WeaponShootingSpeedSettings settings)
        {
            var speedScale = GetSpeedScale(weapon, settings);
            return Mathf.Lerp(settings.MaxTimeBetweenShots, settings.MinTimeBetweenShots, speedScale);
        }

        public static float GetSpeedScale(ClientEntity weapon, WeaponShootingSpeedSettings settings)
        {
            var timeScale = GetTimeScale(weapon, settings);
            return settings.SpeedScale(timeScale);
        }

        public static float GetTimeScale(ClientEntity weapon, WeaponShootingSpeedSettings settings)
        {
            if (weapon.hasWeaponShootingTimePoints)
            {
                // Clamped to 0–1: with TimeScalePoints 10, 5 points give 0.5 and 15 give 1. A
                // weapon without points counts as 0.
                return Mathf.InverseLerp(0f, settings.TimeScalePoints, weapon.weaponShootingTimePoints.value);
            }

            return 0f;
        }
    }
}
