/*
 * Per-weapon dynamic stray state: the settings plus, for each of the vertical and horizontal axes,
 * a 0–1 progress, a flag for a shot taken this frame and the remaining rollback delay.
 * WeaponDynamicStraySystem advances all of these every frame.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon
{
    public class WeaponDynamicStrayComponent : IComponent
    {
        public WeaponDynamicStraySettings settings;
        
        /// <summary>
        /// Kept within 0–1 by the system.
        /// </summary>
        public float verticalProgress;
        public float horizontalProgress;

        public bool tookVerticalInThisFrame;
        public bool tookHorizontalInThisFrame;

        public float verticalRollbackDelay;
        public float horizontalRollbackDelay;
    }

    public class WeaponDynamicStrayDimensionSettings
    {
        public readonly System.Func<float, float> Stray;
        public readonly float StartFactor;
        /// <summary>
        /// ProgressTime is the time between shots that takes progress from 0 to 1; RollbackTime is
        /// the idle time that takes it from 1 back to 0.
        /// </summary>
        public readonly float ProgressTime;
        public readonly float RollbackTime;
        public readonly float RollbackDelay;

        public WeaponDynamicStrayDimensionSettings(System.Func<float, float> stray, float startFactor, float progressTime, float rollbackTime, float rollbackDelay)
        {
            Stray = stray;
            StartFactor = startFactor;
            ProgressTime = progressTime;
            RollbackTime = rollbackTime;
            RollbackDelay = rollbackDelay;
        }
    }
    
    public class WeaponDynamicStraySettings
    {
        /// <summary>
        /// The system leaves an absent axis untouched.
        /// </summary>
        public readonly Talvitec.Meta.Engine.Core.Commons.Maybe<WeaponDynamicStrayDimensionSettings> Vertical;
        public readonly Talvitec.Meta.Engine.Core.Commons.Maybe<WeaponDynamicStrayDimensionSettings> Horizontal;

        public WeaponDynamicStraySettings(Talvitec.Meta.Engine.Core.Commons.Maybe<WeaponDynamicStrayDimensionSettings> vertical, Talvitec.Meta.Engine.Core.Commons.Maybe<WeaponDynamicStrayDimensionSettings> horizontal)
        {
            Vertical = vertical;
            Horizontal = horizontal;
        }
    }
}
