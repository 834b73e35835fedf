/*
 * Catalog of subscription descriptions with lookup by id or by tier, each returning None when
 * nothing matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Meta.Model.Subscriptions
{
    public sealed class SubscriptionsCollection
    {
        public readonly IReadOnlyList<SubscriptionDescription> Entries;

        public SubscriptionsCollection(IReadOnlyList<SubscriptionDescription> entries)
        {
            Entries = entries;
        }

        public Maybe<SubscriptionDescription> FindById(string id)
        {
            // The id match ignores case. SingleOrDefault throws if two entries share an id
            // ignoring case, so ids must be unique in that sense.
            var description = Entries.SingleOrDefault(e => e.Id.Equals(id, StringComparison.InvariantCultureIgnoreCase));
            if (description is not null)
            {
                return Maybe<SubscriptionDescription>.Some(description);
            }

            return Maybe<SubscriptionDescription>.None;
        }

        public Maybe<SubscriptionDescription> FindByTier(SubscriptionTier tier)
        {
            // Tiers must also be unique: two entries with one tier make SingleOrDefault throw, and
            // no entry with the tier gives None.
            var description = Entries.SingleOrDefault(description => description.Tier == tier);
            if (description is not null)
            {
                return Maybe<SubscriptionDescription>.Some(description);
            }

            return Maybe<SubscriptionDescription>.None;
        }
        /// <summary>
        /// Shared empty catalog; every lookup on it returns None.
        /// </summary>
        public static readonly SubscriptionsCollection Empty = new SubscriptionsCollection(Array.Empty<SubscriptionDescription>());
    }
}
