/*
 * Derives an active offer's remaining time and looks up the shop subscription that its sku points
 * to.
 */
namespace Talvitec.Jas.Client.Offers.Models;

using System;
using Client.Meta;
using Jas.Meta.Model.Subscriptions;

public static class PlayerActiveOfferExtensions
{
    /// <summary>
    /// Turns negative once the offer has expired, e.g. granted 10:00 with a 2h duration, at 12:30
    /// it gives -30 minutes.
    /// </summary>
    public static TimeSpan GetRemainingTime(this PlayerActiveOffer offer, DateTime now) =>
        offer.GrantDate + offer.Description.Duration - now;

    /// <summary>
    /// Throws ApplicationException when no shop entry has the offer's sku.
    /// </summary>
    public static SubscriptionDescription GetSubscription(
        this PlayerActiveOffer offer, IPlayerManagerHighLevel manager
    ) =>
        manager
            .Config()
            .SubscriptionsShop
            .FindBySku(offer.Description.sku)
            .TryGet(out SubscriptionsShop.Entry entry)
                ? entry.Subscription
                : throw new ApplicationException($"Can't find subscription for offer `{offer.Id}`");
}
