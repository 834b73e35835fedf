/*
 * Immutable snapshot of a player's current subscription. It pairs a catalog entry's id, tier and
 * bonuses with the stored end time, and PlayerSubscriptions builds it from the player's saved data
 * and the catalog.
 */
using System;
using System.Collections.Generic;

namespace Talvitec.Jas.Meta.Model.Subscriptions
{
    public readonly struct ActiveSubscription
    {
        public readonly string                           Id;
        public readonly SubscriptionTier                 Tier;
        public readonly DateTime                         EndAt;
        public readonly IReadOnlyList<ISubscriptionBonus> Bonuses;

        public ActiveSubscription(string id, SubscriptionTier tier, DateTime endAt, IReadOnlyList<ISubscriptionBonus> bonuses)
        {
            Id = id;
            Tier = tier;
            EndAt = endAt;
            Bonuses = bonuses;
        }

    }
}
