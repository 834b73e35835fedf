/*
 * Holds offer descriptions, each an id plus a TimeSpan duration, keyed by id, and looks them up
 * without regard to letter case. The constructor copies the given dictionary into its own
 * case-insensitive one, and a null argument yields an empty config.
 */
using System;
using System.Collections.Generic;
using Talvitec.Meta.Engine.Commons;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Meta.Model.Offers
{
    public class OfferDescription
    {
        public readonly string Id;
        public readonly TimeSpan Duration;

        public OfferDescription(string id, TimeSpan duration)
        {
            Id = id;
            Duration = duration;
        }
    }

    public class OffersConfig
    {
        readonly Dictionary<string, OfferDescription> _offers;
        
        public OffersConfig(IReadOnlyDictionary<string, OfferDescription> offers)
        {
            _offers = new Dictionary<string, OfferDescription>(StringComparer.OrdinalIgnoreCase);
            if (offers != null)
            {
                foreach (var pair in offers)
                {
                    // Add throws on keys that differ only in case, such as "Daily" and "daily",
                    // because this comparer treats them as the same key.
                    _offers.Add(pair.Key, pair.Value);
                }
            }
        }

        public Maybe<OfferDescription> FindOffer(string offerId)
        {
            return _offers.FindBy(offerId);
        }
    }
}
