/*
 * Resolves a quality location and level into a GameQualityPreset asset under Resources. The name
 * is Preset_ followed by device type, location and level, so Lobby at level 1 becomes
 * Settings/GameQualityPresets/Preset_PC_Lobby_2_Mid. A missing asset is logged and replaced by a
 * new preset with default values.
 */
using Talvitec.Jas.Shared.Logging;
using UnityEngine;

namespace Talvitec.Jas.Client.Settings
{
    public static class QualityPresetLoader
    {
        private static readonly ILog Logger = LogManager.CreateLog<GameQualityPreset>();

        public static GameQualityPreset GetQualityPreset(GameQualityLocation location, int qualityLevel)
        {
            var presetName = GetQualityPresetName(location, qualityLevel);
            var resourcePath = $"Settings/GameQualityPresets/{presetName}";
            var preset = Resources.Load<GameQualityPreset>(resourcePath);
            if (preset == null)
            {
                LogCompanion.Error(Logger, $"Can't find quality preset at {resourcePath}. Fallback to default preset");
                // The fallback is created in memory, so callers never receive null.
                preset = ScriptableObject.CreateInstance<GameQualityPreset>();
            }

            return preset;
        }

        private static string GetQualityPresetName(GameQualityLocation location, int qualityLevel)
        {
            var qualityLevelStr = GetQualityLevelStr(qualityLevel);
            var deviceType = GetDeviceType();
            return $"Preset_{deviceType}_{location.ToString()}_{qualityLevelStr}";
        }

        private static string GetQualityLevelStr(int level)
        {
            // Any level outside 0 to 2 falls back to the low preset name.
            return level switch
            {
                GameQualityManager.QualityLow => "1_Low",
                GameQualityManager.QualityMid => "2_Mid",
                GameQualityManager.QualityHigh => "3_High",
                _ => "1_Low"
            };
        }

        /// <summary>
        /// Always PC, whatever the platform.
        /// </summary>
        private static string GetDeviceType() => "PC";
    }
}
