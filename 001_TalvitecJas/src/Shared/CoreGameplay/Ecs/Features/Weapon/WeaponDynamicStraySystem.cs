/*
 * Moves every weapon's dynamic stray progress each frame, on the vertical and horizontal axes
 * independently. It uses the per-frame shot flags and rollback delays stored on
 * WeaponDynamicStrayComponent and the timing values from its settings.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon
{
    public partial class WeaponDynamicStraySystem : IExecuteSystem
    {
        private readonly ITimeService _timeService;
        
        private readonly IGroup<ClientEntity> _dynamicStrays;

        public WeaponDynamicStraySystem(Contexts contexts, ITimeService timeService)
        {
            _timeService = timeService;
            _dynamicStrays = contexts.client.GetGroup(ClientMatcher.WeaponDynamicStray);
        }

        public void Execute()
        {
            var deltaTime = _timeService.TimeSinceLastFrameSeconds;
            foreach (var weapon in _dynamicStrays)
            {
                UpdateVertical(weapon, deltaTime);
                UpdateHorizontal(weapon, deltaTime);
            }
        }

        private static void UpdateVertical(ClientEntity weapon, float deltaTime)
        {
            // The component is fetched as an object and its fields are passed by ref, so updates
            // are written straight into it without replacing the component.
            var stray = weapon.weaponDynamicStray;
            if (!stray.settings.Vertical.TryGet(out var settings))
            {
                return;
            }

            UpdateDimension(settings, ref stray.verticalProgress, ref stray.tookVerticalInThisFrame,
                ref stray.verticalRollbackDelay, deltaTime);
        }

        private static void UpdateHorizontal(ClientEntity weapon, float deltaTime)
        {
            var stray = weapon.weaponDynamicStray;
            if (!stray.settings.Horizontal.TryGet(out var settings))
            {
                return;
            }

            UpdateDimension(settings, ref stray.horizontalProgress, ref stray.tookHorizontalInThisFrame,
                ref stray.horizontalRollbackDelay, deltaTime);
        }

        /// <summary>
        /// A shot made while the previous one is still within the rollback delay grows the progress
        /// by the time between them, so steady fire reaches full stray after ProgressTime. Without
        /// shots the delay runs out first, then the progress rolls back to zero over RollbackTime.
        /// </summary>
        private static void UpdateDimension(WeaponDynamicStrayDimensionSettings settings, ref float progress,
            ref bool tookInThisFrame, ref float rollbackDelay, float deltaTime)
        {
            if (tookInThisFrame)
            {
                // A shot after the delay has run out adds nothing and only restarts the delay, so
                // progress starts growing with the second shot of a series.
                if (rollbackDelay > 0f)
                {
                    // Example: RollbackDelay 0.5 with 0.3 left and a 0.1 s frame gives 0.5 − 0.3 +
                    // 0.1 = 0.3 s since the previous shot; with ProgressTime 2, progress grows by
                    // 0.15.
                    float sinceLastShot = settings.RollbackDelay - rollbackDelay + deltaTime;
                    progress = Mathf.Clamp01(progress + sinceLastShot / settings.ProgressTime);
                }

                rollbackDelay = settings.RollbackDelay;
                // The flag is consumed here, so it must be set again for each new shot.
                tookInThisFrame = false;
                return;
            }

            if (rollbackDelay > 0f)
            {
                // Progress holds still while the delay counts down.
                rollbackDelay -= deltaTime;
                return;
            }

            // With RollbackTime 2 and 0.1 s frames, progress drops by 0.05 per frame and stops at
            // 0.
            progress = Mathf.Clamp01(progress - deltaTime / settings.RollbackTime);
        }
    }
}
