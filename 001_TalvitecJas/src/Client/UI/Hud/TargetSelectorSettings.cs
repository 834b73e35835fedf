/*
 * ScriptableObject holding the outline colours for target selection. Its methods write the static
 * OutlineRendererFeature.OutlineColor, so each call changes the outline colour for everything that
 * uses that feature.
 */
using UnityEngine;
namespace Talvitec.Jas.Client.UI.Hud
{
    [CreateAssetMenu(fileName = nameof(TargetSelectorSettings), menuName = "JAS/Target Selector Settings")]
    public class TargetSelectorSettings : ScriptableObject
    {
        public const string Path = "UI/Battle/Hud/TargetSelectorSettings";
        
        [SerializeField]
        private Color inRangeColor;
        [SerializeField]
        private Color outRangeColor;
        [SerializeField]
        private Color hangarSelectedWeaponColor;

        /// <summary>
        /// true picks the in-range colour, false the out-of-range one.
        /// </summary>
        public void SetInRangeState(bool state)
        {
            OutlineRendererFeature.OutlineColor = state ? inRangeColor : outRangeColor;
        }

        public void SetHangarSelectedWeaponColor()
        {
            OutlineRendererFeature.OutlineColor = hangarSelectedWeaponColor;
        }
    }
}
