/*
 * Maps each faction to the color and icon set in this asset. Both lookups convert the faction to
 * its FactionType and scan the serialized list. A missing entry is logged as an error and yields a
 * fallback value instead of an exception.
 */
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.Model;
using UnityEngine;
namespace Talvitec.Jas.Client.Settings
{
    [CreateAssetMenu(menuName = "JAS/Settings/FactionColorSettings",
        fileName = "FactionColorSettings", order = 0)]
    public sealed class FactionsViewDescription : ScriptableObject
    {
        private static readonly ILog Log = LogManager.CreateLog<FactionsViewDescription>();
        [SerializeField] private FactionSettings[] factions;

        public Color GetColor(Faction faction)
        {
            if (TryGetFactionSettings(faction, out var factionSettings))
            {
                return factionSettings.color;
            }

            LogCompanion.Error(Log, $"Color for faction {faction} not found!");
            // Fully transparent fallback lets callers keep running after the error is logged.
            return Color.clear;
        }

        public Sprite GetIcon(Faction faction)
        {
            if (TryGetFactionSettings(faction, out var factionSettings))
            {
                return factionSettings.icon;
            }

            LogCompanion.Error(Log, $"Icon for faction {faction} not found!");
            return null;
        }

        private bool TryGetFactionSettings(Faction faction, out FactionSettings settings)
        {
            var factionType = faction.ToFactionType();
            // Linear scan in list order; if two entries share a type, the first one wins.
            foreach (var factionSettings in factions)
            {
                if (factionSettings.type == factionType)
                {
                    settings = factionSettings;
                    return true;
                }
            }

            settings = null;
            return false;
        }

        /// <summary>
        /// One inspector row: type is the key, and color and icon are the values.
        /// </summary>
        [System.Serializable]
        private sealed class FactionSettings
        {
            public FactionType type;
            public Color color;
            public Sprite icon;
        }
    }
}
