/*
 * Per-frame client system that keeps a shooting time-points value for every entity with both
 * Weapon and WeaponBalance. The value rises while the weapon shoots and falls otherwise, is capped
 * at TimeScalePoints, and the component is removed once the value reaches zero. Reloading can
 * clear the value first, which skips accumulation for that frame.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon
{
    public class WeaponShootingSpeedSystem : IExecuteSystem
    {
        private readonly IGroup<ClientEntity> _weapons;
        private readonly ITimeService _timeService;

        public WeaponShootingSpeedSystem(Contexts contexts, ITimeService timeService)
        {
            _timeService = timeService;
            _weapons = contexts.client.GetGroup(ClientMatcher.AllOf(ClientMatcher.Weapon, ClientMatcher.WeaponBalance));
        }

        public void Execute()
        {
            var dt = _timeService.TimeSinceLastFrameSeconds;
            foreach (var weapon in _weapons)
            {
                UpdateWeaponSpeed(weapon, dt);
            }
        }

        private static void UpdateWeaponSpeed(ClientEntity weapon, float dt)
        {
            var settings = weapon.weaponBalance.shootingSpeed;
            // The reload reset is checked first. While it applies, the points are cleared and
            // nothing accumulates.
            if (UpdateReloadingWeapon(weapon, settings))
            {
                return;
            }

            // A missing component counts as zero points.
            var shootingPoints = weapon.hasWeaponShootingTimePoints 
                ? weapon.weaponShootingTimePoints.value 
                : 0.0f;
            
            // With an up speed of 2 and dt of 0.5 the value gains 1; with a down speed of 4 it
            // loses 2.
            var shootingPointsDelta = (WeaponUtils.IsShooting(weapon) 
                ? settings.TimeScalePointsUpSpeed 
                : -settings.TimeScalePointsDownSpeed) * dt;
            
            shootingPoints += shootingPointsDelta;

            // A value at or below zero is removed rather than stored, so an absent component
            // always means zero.
            if (shootingPoints <= 0.0f)
            {
                if (weapon.hasWeaponShootingTimePoints)
                {
                    weapon.RemoveWeaponShootingTimePoints();
                }

                return;
            }

            // Example: cap 10, current 9.5, gain 1 gives 10.
            if (shootingPoints >= settings.TimeScalePoints)
            {
                shootingPoints = settings.TimeScalePoints;
            }

            weapon.ReplaceWeaponShootingTimePoints(shootingPoints);
        }

        /// <summary>
        /// Returns true only when reset-after-reload is enabled and the clip is reloading. The
        /// points are removed in that case.
        /// </summary>
        private static bool UpdateReloadingWeapon(ClientEntity weapon, WeaponShootingSpeedSettings settings)
        {
            if (!settings.ResetSpeedAfterReloading)
            {
                return false;
            }

            if (!weapon.isWeaponClipReloading)
            {
                return false;
            }

            if (weapon.hasWeaponShootingTimePoints)
            {
                weapon.RemoveWeaponShootingTimePoints();
            }

            return true;
        }
    }
}
