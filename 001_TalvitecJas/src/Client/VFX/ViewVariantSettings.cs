/*
 * Asset holding low- and high-quality variants of a view, with an extension that picks the asset
 * name to load for the current quality preset.
 */
using ResourcesStorageService = Services.ResourcesStorageService;
using Talvitec.Jas.Client.Settings;
using UnityEngine;

namespace Talvitec.Jas.Client.VFX
{
    [CreateAssetMenu(menuName = "JAS/ViewVariantSettings")]
    public class ViewVariantSettings : ScriptableObject
    {
        [SerializeField]
        private ResourcesStorageService.ExtendedAssetGameObjectReference _lowQualityVariant;
        [SerializeField]
        private ResourcesStorageService.ExtendedAssetGameObjectReference _highQualityVariant;

        public ResourcesStorageService.ExtendedAssetGameObjectReference LowQualityVariant => _lowQualityVariant;
        public ResourcesStorageService.ExtendedAssetGameObjectReference HighQualityVariant => _highQualityVariant;
    }

    public static class ViewVariantSettingsExtensions
    {
        /// <summary>
        /// Returns the low-quality name only when it exists and the current preset asks for
        /// low-quality VFX; otherwise returns the high-quality name. A null settings asset yields
        /// null.
        /// </summary>
        public static string GetAssetVariant(this ViewVariantSettings settings)
        {
            if (settings == null)
            {
                return null;
            }

            if (settings.LowQualityVariant?.AssetName != null &&
                GameQualityManager.CurrentGameQualityPreset.vfxLowQuality)
            {
                return settings.LowQualityVariant.AssetName;
            }
            
            return settings.HighQualityVariant.AssetName;
        }
    }
}
