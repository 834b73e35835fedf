/*
 * Serializable offer definition; Duration uses a runtime override when one is set and otherwise
 * durationHours, so 48 gives two days.
 */
using System;
using UnityEngine;

namespace Talvitec.Jas.Client.Offers.Models
{
    [Serializable]
    public sealed class PlayerOfferDescription
    {
        public string id;
        public string sku;
        [Tooltip("Base product SKU for price comparison")]
        public string baseSku;
        public int durationHours;
        public OfferGrantTrigger grantTrigger;
        [Tooltip("For `PlayerReachAccountLevel` trigger: level (int). For `OfferFinished` trigger: previous offer id (string)")]
        public string grantTriggerParam;
        /// <summary>
        /// NonSerialized, so the override is never saved with the asset and must be set in code.
        /// </summary>
        [NonSerialized]
        public TimeSpan? durationOverride;

        public TimeSpan Duration => durationOverride ?? TimeSpan.FromHours(durationHours);
    }
}
