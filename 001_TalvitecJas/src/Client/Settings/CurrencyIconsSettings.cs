/*
 * Designer-edited asset holding per-currency display data (icon, uncoloured icon, tint) plus one
 * shared colour for unaffordable amounts. Every getter goes through GetDescription, which looks
 * the entry up by the currency's name.
 */
using System;
using Talvitec.Jas.Shared.Utils;
using Talvitec.Meta.Engine.Core.Engine.Model;
using UnityEngine;

namespace Talvitec.Jas.Client.Settings
{
    [CreateAssetMenu(menuName = "JAS/Settings/CurrencyIconsSettings", fileName = "CurrencyIconsSettings", order = 0)]
    public sealed class CurrencyIconsSettings : ScriptableObject
    {
        public const string AddressablePath = "Settings/CurrencyIconsSettings";

        /// <summary>
        /// Display data for one currency; the colour is exposed separately through GetColor.
        /// </summary>
        [Serializable]
        public class CurrencyDescription
        {
            public Sprite icon;
            public Sprite withoutColor;
            public Color color;
        }

        [SerializeField] private SerializableDictionary<string, CurrencyDescription> icons;
        /// <summary>
        /// A single colour shared by all currencies, independent of any dictionary entry.
        /// </summary>
        [SerializeField] private Color notEnoughColor;

        public Sprite Get(Currency currency)
        {
            return GetDescription(currency).icon;
        }

        public Color NotEnoughColor => notEnoughColor;

        public Color GetColor(Currency currency)
        {
            return GetDescription(currency).color;
        }

        public CurrencyDescription GetDescription(Currency currency)
        {
            // The key is the currency's Name, so two Currency values with the same name resolve to
            // the same description.
            return icons[currency.Name];
        }
    }
}
