/*
 * Filters a shop's entries down to those not flagged as offers.
 */
namespace Talvitec.Jas.Client.Offers
{
    using System.Collections.Generic;
    using System.Linq;
    using Client.Meta;
    using Jas.Meta.Model.Subscriptions;

    public static class SubscriptionsShopExtensions
    {
        public static IEnumerable<SubscriptionsShop.Entry> GetNonOffersEntries(this SubscriptionsShop shop) =>
            shop.Entries.Where(entry => !entry.IsOffer);
    }
}
