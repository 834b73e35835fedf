/*
 * Catalog entry for one subscription kind, holding its id, tier, bonuses and additional gold and
 * silver amounts. PlayerSubscriptions stores only the id and looks the rest up through
 * SubscriptionsCollection. GrantSubscription compares Tier to decide between restarting and
 * extending a term.
 */
using System.Collections.Generic;

namespace Talvitec.Jas.Meta.Model.Subscriptions
{
    public sealed class SubscriptionDescription
    {
        public readonly string                           Id;
        public readonly SubscriptionTier                 Tier;
        public readonly IReadOnlyList<ISubscriptionBonus> Bonuses;
        public readonly int                              AdditionalGold;
        public readonly int                              AdditionalSilver;

        public SubscriptionDescription(
            string id,
            SubscriptionTier tier,
            IReadOnlyList<ISubscriptionBonus> bonuses,
            int additionalGold,
            int additionalSilver
        )
        {
            Id = id;
            Tier = tier;
            Bonuses = bonuses;
            AdditionalGold = additionalGold;
            AdditionalSilver = additionalSilver;
        }
    }
}
