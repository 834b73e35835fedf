/*
 * Builds the subscriptions shop from the internal game config blueprint, matching each configured
 * entry to a subscription in the given collection. A missing blueprint yields a shop with no
 * maximum duration and no entries. Entries are kept as a bundle keyed by consecutive indexes from
 * zero, the layout that Serialize writes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talvitec.Meta.Engine.Commons;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Jas.Meta.Model.Utils;

namespace Talvitec.Jas.Meta.Model.Subscriptions.Config
{
    public static partial class SubscriptionsShopSerializer
    {
        public static SubscriptionsShop Deserialize(GameConfig internalGameConfig, SubscriptionsCollection subscriptionsCollection)
        {
            Maybe<Blueprint> blueprint = internalGameConfig.Blueprints.FindById(SubscriptionsShopKeys.BlueprintId);
            if (!blueprint.TryGet(out Blueprint shopBlueprint))
            {
                return new SubscriptionsShop(Maybe<TimeSpan>.None, Array.Empty<SubscriptionsShop.Entry>());
            }
            
            // This value is optional, and when it is absent the shop has no maximum duration.
            Maybe<TimeSpan> maxDuration = shopBlueprint.FindAsTimeSpan(SubscriptionsShopKeys.Internal.MaxDuration);
            IReadOnlyList<SubscriptionsShop.Entry> shopEntries =
                DeserializeEntries(shopBlueprint[SubscriptionsShopKeys.Internal.EntriesList].AsBundleSnapshot(),
                    subscriptionsCollection);
            return new SubscriptionsShop(maxDuration, shopEntries);
        }

        /// <summary>
        /// Writes each entry's serialized bundle under its list index, producing the layout that
        /// DeserializeEntries reads back.
        /// </summary>
        private static BundleSnapshot Serialize(IReadOnlyList<SubscriptionsShop.Entry> entries)
        {
            var bundle = new Bundle();
            for (var idx = 0; idx < entries.Count; idx++)
            {
                bundle[(BundleKey) idx] = (BundleValue) Serialize(entries[idx]);
            }

            return bundle.CreateSnapshot();
        }

        private static IReadOnlyList<SubscriptionsShop.Entry> DeserializeEntries(BundleSnapshot entriesBundle, SubscriptionsCollection subscriptionsCollection)
        {
            var entries = new List<SubscriptionsShop.Entry>(entriesBundle.EntriesCount);
            // Reads keys 0 to EntriesCount - 1, so the stored indexes must run from zero without
            // gaps.
            for (var idx = 0; idx < entriesBundle.EntriesCount; idx++)
            {
                entries.Add(DeserializeEntry(entriesBundle[(BundleKey) idx].AsBundleSnapshot(), subscriptionsCollection));
            }
            
            return entries;
        }

        private static SubscriptionsShop.Entry DeserializeEntry(BundleSnapshot entryBundle, SubscriptionsCollection subscriptionsCollection)
        {
            // Subscription id, duration and sku are read through the indexer as required values.
            // The offer flag defaults to false, and the value stays optional.
            string subscriptionId = entryBundle[SubscriptionsShopKeys.Internal.Entry.SubscriptionId].AsString();
            // Single matches ids ignoring case and throws unless exactly one subscription matches.
            return new SubscriptionsShop.Entry(
                subscriptionsCollection.Entries.Single(e => e.Id.Equals(subscriptionId, StringComparison.InvariantCultureIgnoreCase)),
                entryBundle[SubscriptionsShopKeys.Internal.Entry.Duration].AsTimeSpan(),
                entryBundle[SubscriptionsShopKeys.Internal.Entry.Sku].AsString(),
                entryBundle.FindAsBool(SubscriptionsShopKeys.Internal.Entry.IsOffer).GetOrElse(false),
                entryBundle.FindAsString(SubscriptionsShopKeys.Internal.Entry.Value));
        }
        
    }
}
