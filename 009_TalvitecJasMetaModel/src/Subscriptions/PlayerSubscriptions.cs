/*
 * Reads and writes a player's subscription state, which is stored as two keys, a subscription id
 * and an end time, in a bundle over the player's item with id "subscriptions". Reads resolve the
 * stored id against the SubscriptionsCollection catalog, so an id missing from the catalog reads
 * as no subscription. GrantSubscription calls GetActiveSubscription to choose between restarting
 * the term at now and extending the current end time. FinishSubscription ends a subscription by
 * moving only the end time to now and leaves the id in place.
 */
using System;
using Talvitec.Jas.Meta.Model.Utils;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Subscriptions
{
    public class PlayerSubscriptions
    {
        private static readonly ItemId    BackedItemId = ItemId.ValueOf("subscriptions");
        private static readonly BundleKey ExistedSubscriptionId = "subscription_id";
        private static readonly BundleKey ExistedSubscriptionEndAt = "end_at";

        private readonly SubscriptionsCollection                _subscriptions;
        private readonly LazyBundle _backedBundle;

        public PlayerSubscriptions(Player player, SubscriptionsCollection subscriptions)
        {
            _subscriptions = subscriptions;
            _backedBundle = new LazyBundle(player.Items, BackedItemId);

        }

        public Maybe<ActiveSubscription> GetActiveSubscription(DateTime now)
        {
            var mbEndDate = _backedBundle.FindAsDateTime(ExistedSubscriptionEndAt);
            var mbSubscriptionId = _backedBundle.FindAsString(ExistedSubscriptionId);

            // A missing end time or an end strictly earlier than now means no active subscription.
            // An end exactly equal to now still counts as active.
            if (!mbEndDate.TryGet(out var endDate) || endDate < now)
            {
                return Maybe<ActiveSubscription>.None;
            }
            
            if (!mbSubscriptionId.TryGet(out var subscriptionId))
            {
                return Maybe<ActiveSubscription>.None;
            }

            var mbSubscription = _subscriptions.FindById(subscriptionId);
            
            if (!mbSubscription.TryGet(out var subscription))
            {
                return Maybe<ActiveSubscription>.None;
            }
            
            return Maybe<ActiveSubscription>.Some(new ActiveSubscription(subscription.Id, subscription.Tier, endDate, subscription.Bonuses));
        }

        /// <summary>
        /// Same lookup as GetActiveSubscription but without the expiry check, so an expired or
        /// finished subscription is still returned as long as both keys and the catalog entry
        /// exist.
        /// </summary>
        public Maybe<ActiveSubscription> GetLastSubscription()
        {
            var mbEndDate = _backedBundle.FindAsDateTime(ExistedSubscriptionEndAt);
            var mbSubscriptionId = _backedBundle.FindAsString(ExistedSubscriptionId);

            if (!mbEndDate.TryGet(out var endDate))
            {
                return Maybe<ActiveSubscription>.None;
            }
            
            if (!mbSubscriptionId.TryGet(out var subscriptionId))
            {
                return Maybe<ActiveSubscription>.None;
            }

            var mbSubscription = _subscriptions.FindById(subscriptionId);
            
            if (!mbSubscription.TryGet(out var subscription))
            {
                return Maybe<ActiveSubscription>.None;
            }
            
            return Maybe<ActiveSubscription>.Some(new ActiveSubscription(subscription.Id, subscription.Tier, endDate, subscription.Bonuses));
        }

        public void GrantSubscription(DateTime now, SubscriptionDescription subscription, TimeSpan duration)
        {
            var activeSubscriptionMb = GetActiveSubscription(now);
            
            // Not exists or expired
            if (!activeSubscriptionMb.TryGet(out var activeSubscription))
            {
                SetActiveSubscription(subscription.Id, now + duration);
                return;
            }

            // A higher tier restarts the term at now and drops the time left on the lower tier.
            // Example: with the active tier ending in 10 days, a 30-day grant of a higher tier
            // ends at now plus 30 days.
            if (activeSubscription.Tier < subscription.Tier)
            {
                SetActiveSubscription(subscription.Id, now + duration);
                return;
            }
            
            // A same or lower tier extends the current end, and the stored id becomes the granted
            // subscription's id. Example: an end at now plus 10 days with a 30-day grant becomes
            // now plus 40 days.
            SetActiveSubscription(subscription.Id, activeSubscription.EndAt + duration);
        }

        public void FinishSubscription(DateTime now)
        {
            // Called with the same now, GetActiveSubscription still reports active because its
            // check is strict; any later time reads as expired. GetLastSubscription keeps
            // returning this subscription.
            _backedBundle[ExistedSubscriptionEndAt] = now;
        }

        private void SetActiveSubscription(string id, DateTime endAt)
        {
            _backedBundle[ExistedSubscriptionId] = id;
            _backedBundle[ExistedSubscriptionEndAt] = endAt;
        }
    }
}
