/*
 * Maps item rarity to a display color from a serialized dictionary. A rarity with no entry is
 * logged as an error and shown in white.
 */
using Talvitec.Jas.Meta.Model.Shops.LootBox;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.Utils;
using UnityEngine;

namespace Talvitec.Jas.Client.Settings
{
    [CreateAssetMenu(menuName = "JAS/Settings/RaritySettings", fileName = "RaritySettings", order = 0)]
    public sealed class RaritySettings : ScriptableObject
    {
        private static readonly ILog Log = LogManager.CreateLog<RaritySettings>();

        [SerializeField] private SerializableDictionary<Rarity, Color> colors;

        public Color GetRarityColor(Rarity rarity)
        {
            if(colors.TryGetValue(rarity, out var color))
            {
                return color;
            }

            LogCompanion.Error(Log, $"Color not found for rarity {rarity}");
            return Color.white;
        }

        /// <summary>
        /// Settings path for this asset, kept as a constant next to the type it names.
        /// </summary>
        public const string Location = "Settings/RaritySettings";
    }
}
