/*
 * Wraps a subscription shop entry as a one-item rewards container, keyed by the subscription's id
 * and holding a FakePremiumRewardThing built from the entry's duration.
 */
using Talvitec.Jas.Meta.Model.Rewards;
using Talvitec.Jas.Meta.Model.Subscriptions;
using static Talvitec.Jas.Meta.Model.Subscriptions.SubscriptionsShop;

namespace Talvitec.Jas.Client.UI.RewardPopUps
{
    public static class FakePremiumRewardsContainers
    {
        public static RewardsContainer Create(Entry entry)
        {
            return RewardsContainer.Single(
                entry.Subscription.Id,
                new FakePremiumRewardThing(entry.Duration)
            );
        }
    }
}
