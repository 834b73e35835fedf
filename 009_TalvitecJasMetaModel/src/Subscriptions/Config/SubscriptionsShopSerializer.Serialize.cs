using System.Collections.Generic;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Subscriptions.Config
{
    public static partial class SubscriptionsShopSerializer
    {
        /// <summary>
        /// A shop with no entries produces no blueprint, which Deserialize reads back as an empty
        /// shop. The blueprint is looked up by id, so it carries no tags.
        /// </summary>
        public static Maybe<Blueprint> Serialize(SubscriptionsShop subscriptionsShop)
        {
            if (subscriptionsShop.Entries.Count == 0) return Maybe.None<Blueprint>();

            var bundle = new Bundle
            {
                [SubscriptionsShopKeys.Internal.EntriesList] = Serialize(subscriptionsShop.Entries)
            };
            if (subscriptionsShop.MaxDuration.TryGet(out var maxDuration))
            {
                bundle[SubscriptionsShopKeys.Internal.MaxDuration] = maxDuration;
            }

            return Maybe.Some(new Blueprint(SubscriptionsShopKeys.BlueprintId, bundle.CreateSnapshot(), new HashSet<Tag>(0)));
        }

        /// <summary>
        /// The subscription is written by its id; Value only when the entry has one.
        /// </summary>
        private static BundleSnapshot Serialize(SubscriptionsShop.Entry entry)
        {
            var bundle = new Bundle
            {
                [SubscriptionsShopKeys.Internal.Entry.SubscriptionId] = entry.Subscription.Id,
                [SubscriptionsShopKeys.Internal.Entry.Duration] = entry.Duration,
                [SubscriptionsShopKeys.Internal.Entry.Sku] = entry.Sku,
                [SubscriptionsShopKeys.Internal.Entry.IsOffer] = entry.IsOffer,
            };
            if (entry.Value.TryGet(out var value))
            {
                bundle[SubscriptionsShopKeys.Internal.Entry.Value] = value;
            }

            return bundle.CreateSnapshot();
        }
    }
}
