using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Trajectories;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon
{
    public static partial class WeaponStray
    {
        /// <summary>
        /// Applies random stray only on the axes where the trajectory has not already applied
        /// deviation.
        /// </summary>
        public static bool Get(ClientEntity entity, WeaponBalanceComponent weaponBalance,
            TrajectoryResult trajectoryResult, out float horizontalDeviation, out float verticalDeviation)
        {
            // When both axes are already deviated, it returns false with zero deviation.
            if (trajectoryResult.VerticalDeviationApplied && trajectoryResult.HorizontalDeviationApplied)
            {
                horizontalDeviation = 0f;
                verticalDeviation = 0f;
                return false;
            }

            verticalDeviation = trajectoryResult.VerticalDeviationApplied
                ? 0f
                : GetStrayFactorVertical(entity, weaponBalance.strayFactorVertical);

            horizontalDeviation = trajectoryResult.HorizontalDeviationApplied
                ? 0f
                : GetStrayFactorHorizontal(entity, weaponBalance.strayFactorHorizontal);

            return true;
        }
    }
}
