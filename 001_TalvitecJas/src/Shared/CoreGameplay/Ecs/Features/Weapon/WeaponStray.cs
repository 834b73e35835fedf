/*
 * Works out horizontal and vertical stray factors for a shot, skipping any axis the trajectory has
 * already deviated. For each remaining axis, an entity with WeaponDynamicStray and settings for
 * that axis gets a factor from the stray curve, and that axis is marked as taken this frame.
 * Otherwise the static factor from the weapon balance is used.
 */
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Trajectories;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon
{
    public static partial class WeaponStray
    {
        public static bool Get(ClientEntity entity, WeaponBalanceComponent weaponBalance,
            TrajectoryResult trajectoryResult, out float horizontalDeviation, out float verticalDeviation)
        {
            // When both axes are already deviated, both outputs are zero and the method returns
            // false, so the caller applies no stray.
            if (trajectoryResult.VerticalDeviationApplied && trajectoryResult.HorizontalDeviationApplied)
            {
                horizontalDeviation = 0f;
                verticalDeviation = 0f;
                return false;
            }

            // An axis the trajectory already deviated gets 0, while the other axis still gets its
            // factor.
            verticalDeviation = trajectoryResult.VerticalDeviationApplied
                ? 0f
                : GetStrayFactorVertical(entity, weaponBalance.strayFactorVertical);

            horizontalDeviation = trajectoryResult.HorizontalDeviationApplied
                ? 0f
                : GetStrayFactorHorizontal(entity, weaponBalance.strayFactorHorizontal);

            // Returns true even when one axis came out as zero.
            return true;
        }

        private static float GetStrayFactorVertical(ClientEntity entity, float strayFactor)
        {
            if (!entity.hasWeaponDynamicStray)
            {
                return strayFactor;
            }

            var stray = entity.weaponDynamicStray;
            // Without settings for this axis, the static factor is returned and the frame flag
            // stays unset.
            if (!stray.settings.Vertical.TryGet(out var settings))
            {
                return strayFactor;
            }

            // The flag is written straight onto the component instance, not through Replace, so no
            // Entitas change event fires.
            stray.tookVerticalInThisFrame = true;
            return GetDynamicFactor(settings, stray.verticalProgress, strayFactor);
        }

        private static float GetStrayFactorHorizontal(ClientEntity entity, float strayFactor)
        {
            if (!entity.hasWeaponDynamicStray)
            {
                return strayFactor;
            }

            var stray = entity.weaponDynamicStray;
            if (!stray.settings.Horizontal.TryGet(out var settings))
            {
                return strayFactor;
            }

            stray.tookHorizontalInThisFrame = true;
            return GetDynamicFactor(settings, stray.horizontalProgress, strayFactor);
        }

        /// <summary>
        /// The stray curve at the current progress moves the factor from the start factor towards
        /// the weapon's own factor.
        /// </summary>
        private static float GetDynamicFactor(WeaponDynamicStrayDimensionSettings settings, float progress, float strayFactor)
        {
            // Example: start 0.2, factor 1 and curve value 0.5 give 0.6. Because the lerp is
            // unclamped, a curve value of 1.5 gives 1.4.
            return Mathf.LerpUnclamped(settings.StartFactor, strayFactor, settings.Stray(progress));
        }
    }
}
