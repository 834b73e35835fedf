/*
 * Looks up currency icons by currency name and gives the display color for each upgrade kind.
 * Icons come from a serialized dictionary keyed by name string, so a currency's Name must match a
 * key exactly. TryGet tolerates a missing key, while GetDescription does not guard against one.
 */
using System;
using Talvitec.Jas.Shared.Utils;
using Talvitec.Meta.Engine.Core.Engine.Model;
using UnityEngine;

namespace Talvitec.Jas.Client.Settings
{
    [CreateAssetMenu(menuName = "JAS/Settings/TokenIconsSettings", fileName = "TokenIconsSettings", order = 0)]
    public sealed class TokenIconsSettings : ScriptableObject
    {
        /// <summary>
        /// The three upgrade colors, exposed as properties and chosen by GetColor.
        /// </summary>
        [SerializeField] private Color _statupColor;
        [SerializeField] private Color _perkColor;
        [SerializeField] private Color _ultimateColor;

        public const string AddressablePath = "Settings/TokenIconsSettings";

        public Color StatupColor => _statupColor;
        public Color PerkColor => _perkColor;
        public Color UltimateColor => _ultimateColor;

        [SerializeField] private SerializableDictionary<string, CurrencyDescription> icons;

        /// <summary>
        /// Returns null instead of failing when the name has no entry, so callers must check the
        /// result.
        /// </summary>
        public Sprite TryGet(Currency currency)
        {
            if (!icons.TryGetValue(currency.Name, out var description))
            {
                return null;
            }

            return description.icon;
        }

        public CurrencyDescription GetDescription(Currency currency)
        {
            // Plain indexer, with no missing-key handling here, unlike TryGet.
            return icons[currency.Name];
        }

        /// <summary>
        /// Only StatUp, Perk and Ultimate have colours. Any other kind throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public Color GetColor(Jas.Meta.Model.Upgrades.UpgradeKind upgradeKind)
        {
            return upgradeKind switch
            {
                Jas.Meta.Model.Upgrades.UpgradeKind.StatUp => _statupColor,
                Jas.Meta.Model.Upgrades.UpgradeKind.Perk => _perkColor,
                Jas.Meta.Model.Upgrades.UpgradeKind.Ultimate => _ultimateColor,
                _ => throw new ArgumentOutOfRangeException(nameof(upgradeKind), upgradeKind, null)
            };
        }

        [Serializable]
        public class CurrencyDescription
        {
            public Sprite icon;
        }
    }
}
