/*
 * Inspector settings for weapon spread that grows while firing and recovers afterwards, with the
 * vertical and horizontal axes configured separately. CreateSettings converts them into the shared
 * settings type and gives None for any axis that is switched off.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views
{
    public class WeaponDynamicStraySettings : MonoBehaviour
    {
        [Header("Vertical")] 
        public bool useVerticalStray = true;
        /// <summary>
        /// The default linear curve maps 0 to 0 and 1 to 1, so the progress value passes through
        /// unchanged.
        /// </summary>
        public AnimationCurve verticalStrayCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
        public float verticalProgressTime = 1f;
        public float verticalRollbackTime = 2f;
        public float verticalRollbackDelay = 1f;
        /// <summary>
        /// Starting stray factor for the vertical axis, limited to the range 0 to 10 in the
        /// inspector.
        /// </summary>
        [Range(0f, 10f)] public float startVerticalStrayFactor = 0f;

        [Header("Horizontal")] 
        public bool useHorizontalStray = true;
        public AnimationCurve horizontalStrayCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
        public float horizontalProgressTime = 1f;
        public float horizontalRollbackTime = 2f;
        public float horizontalRollbackDelay = 1f;
        [Range(0f, 10f)] public float startHorizontalStrayFactor = 0f;

        public Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponDynamicStraySettings CreateSettings()
        {
            var verticalSettings = useVerticalStray
                ? Maybe<WeaponDynamicStrayDimensionSettings>.Some(new WeaponDynamicStrayDimensionSettings(
                    verticalStrayCurve.Evaluate, startVerticalStrayFactor,
                    verticalProgressTime, verticalRollbackTime, verticalRollbackDelay))
                : Maybe<WeaponDynamicStrayDimensionSettings>.None;

            var horizontalSettings = useHorizontalStray
                ? Maybe<WeaponDynamicStrayDimensionSettings>.Some(new WeaponDynamicStrayDimensionSettings(
                    horizontalStrayCurve.Evaluate, startHorizontalStrayFactor,
                    horizontalProgressTime, horizontalRollbackTime, horizontalRollbackDelay))
                : Maybe<WeaponDynamicStrayDimensionSettings>.None;

            return new Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.WeaponDynamicStraySettings(verticalSettings, horizontalSettings);
        }
    }
}
