/*
 * Builds a SubscriptionsShop from the raw shop blueprint. Each entry's subscription id is matched
 * against a SubscriptionsCollection that has already been parsed, so the collection must be built
 * first. A missing shop blueprint is not an error and yields an empty shop with no maximum
 * duration. Errors from the max duration and from every entry go into one list, and any error
 * fails the whole shop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using static Talvitec.Jas.Meta.Model.Config.ValidationHelpers;

namespace Talvitec.Jas.Meta.Model.Subscriptions.Config
{
    public static class SubscriptionsShopParser
    {
        public static Validated<SubscriptionsShop, Error> Parse(GameConfig rawGameConfig, SubscriptionsCollection subscriptionsCollection)
        {
            var maybeBlueprint = rawGameConfig.Blueprints.FindById(SubscriptionsShopKeys.BlueprintId);
            if (!maybeBlueprint.TryGet(out var blueprint))
            {
                // Capacity 0 keeps the empty list from allocating.
                return new SubscriptionsShop(Maybe<TimeSpan>.None, new List<SubscriptionsShop.Entry>(0));
            }

            List<Error>? errors = null;
            var maxDuration = blueprint
                .ValidatedTimeSpanOpt(blueprint, SubscriptionsShopKeys.Raw.MaxDuration)
                .StripErrors(ref errors);

            // The capacity matches the number of data bundles, one entry for each bundle.
            var entries = new List<SubscriptionsShop.Entry>(blueprint.DataList.Count);
            foreach (var entryBundle in blueprint.DataList)
            {
                var entry = ParseEntry(blueprint, entryBundle, subscriptionsCollection)
                    .StripErrors(ref errors);
                // A null entry means this bundle failed; its errors are already in the list, so it
                // is skipped.
                if (entry is not null) entries.Add(entry);
            }

            if (errors is not null) return errors;
            return new SubscriptionsShop(maxDuration, entries);
        }

        private static Validated<SubscriptionsShop.Entry, Error> ParseEntry(Blueprint source, BundleSnapshot entryBundle,
            SubscriptionsCollection subscriptionsCollection)
        {
            List<Error>? errors = null;

            var subscriptionId = ValidationHelpers.ValidatedNotEmptyString(entryBundle, source, SubscriptionsShopKeys.Raw.SubscriptionId)
                .StripErrors(ref errors);
            var duration = ValidationHelpers.ValidatedTimeSpan(entryBundle, source, SubscriptionsShopKeys.Raw.Duration)
                .StripErrors(ref errors);
            var sku = ValidationHelpers.ValidatedNotEmptyString(entryBundle, source, SubscriptionsShopKeys.Raw.Sku)
                .StripErrors(ref errors);
            // When the offer flag is absent, the entry is not an offer.
            var isOffer = ValidationHelpers.ValidatedBoolOpt(entryBundle, source, SubscriptionsShopKeys.Raw.IsOffer)
                .StripErrors(ref errors).GetOrElse(false);
            var valueOpt = ValidationHelpers.ValidatedStringOpt(entryBundle, source, SubscriptionsShopKeys.Raw.Value)
                .StripErrors(ref errors);

            // The id is matched case-insensitively; SingleOrDefault throws if two descriptions
            // match, for example "Gold" and "gold".
            var sd = subscriptionsCollection.Entries
                .SingleOrDefault(s => s.Id.Equals(subscriptionId, System.StringComparison.OrdinalIgnoreCase));
            // An unknown subscription id is added to the same error list as the field errors, so
            // all problems are reported together.
            if (sd is null)
            {
                errors ??= new List<Error>();
                errors.Add(new Error(ValidationHelpers.Source(source), ValidationHelpers.Location(SubscriptionsShopKeys.Raw.SubscriptionId),
                    "Subscription description not found: " + subscriptionId));
            }

            if (errors is not null) return errors;
            // Reached only with no errors, so sd is non-null and the entry holds the matched
            // description itself, not the id string.
            return new SubscriptionsShop.Entry(sd, duration, sku, isOffer, valueOpt);
        }
    }
}
