/*
 * Purchasable subscription offers. Each Entry ties a SubscriptionDescription to a duration and a
 * SKU, and the shop carries an optional maximum duration. FindBySku looks entries up by SKU,
 * ignoring case, and its result supplies the description and duration that GrantSubscription
 * takes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Meta.Model.Subscriptions
{
    public sealed class SubscriptionsShop
    {
        public sealed class Entry
        {
            public readonly SubscriptionDescription Subscription;
            public readonly TimeSpan                Duration;
            public readonly string                  Sku;
            public readonly bool                    IsOffer;
            public readonly Maybe<string>           Value;

            public Entry(SubscriptionDescription subscription, TimeSpan duration, string sku, bool isOffer, Maybe<string> value)
            {
                Subscription = subscription;
                Duration = duration;
                Sku = sku;
                IsOffer = isOffer;
                Value = value;
            }
        }

        public readonly Maybe<TimeSpan>      MaxDuration;
        public readonly IReadOnlyList<Entry> Entries;

        public SubscriptionsShop(Maybe<TimeSpan> maxDuration, IReadOnlyList<Entry> entries)
        {
            MaxDuration = maxDuration;
            Entries = entries;
        }

        public Maybe<Entry> FindBySku(string sku)
        {
            // SKUs must be unique ignoring case, because duplicates make SingleOrDefault throw; no
            // match yields None.
            var entry = Entries.SingleOrDefault(e => e.Sku.Equals(sku, StringComparison.InvariantCultureIgnoreCase));
            if (entry is null)
            {
                return Maybe<Entry>.None;
            }

            return Maybe<Entry>.Some(entry);
        }
    }
}
