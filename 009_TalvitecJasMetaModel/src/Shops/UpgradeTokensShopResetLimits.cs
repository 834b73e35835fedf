/*
 * Reads the reset prices for the upgrade tokens shop from game config and names the bundle keys
 * involved. Description.Materialize finds one blueprint by a fixed id. It turns each bundle in
 * that blueprint's data list into a Price, built from a currency name and an integer amount,
 * keeping list order. Data pairs an Item, whose reset-count key is in Keys.Item, with that
 * Description.
 */
using Talvitec.Meta.Engine.Core.Engine.Model;
using System;
using System.Collections.Generic;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Meta.Model.Shops
{
    public static class UpgradeTokensShopResetLimits
    {
        public class Description
        {
            public readonly IReadOnlyList<Price> ResetPrices;

            public Description(IReadOnlyList<Price> resetPrices)
            {
                ResetPrices = resetPrices;
            }

            public static readonly Description Empty = new Description(Array.Empty<Price>());

            public static Description Materialize(GameConfig config)
            {
                // A missing blueprint yields the shared Empty description instead of null, so
                // callers see zero reset prices.
                if (!config.Blueprints.FindById(Keys.Config.SourceBlueprintId).TryGet(out var blueprint))
                {
                    return Empty;
                }

                var prices = new List<Price>();

                // Each data bundle becomes one price in the same position; for example, three
                // bundles give a list of three prices.
                foreach (var bundle in blueprint.DataList)
                {
                    // The currency name string is converted with Currency.ValueOf, and the amount
                    // is read as an int.
                    var currency = Currency.ValueOf(bundle.Get(Keys.Config.CurrencyName).AsString());
                    var amount = bundle.Get(Keys.Config.CurrencyAmount).AsInt();

                    prices.Add(new Price(currency, amount));
                }

                return new Description(prices);
            }
        }

        public static class Keys
        {
            public static class Item
            {
                /// <summary>
                /// Integer
                /// Current count of the resets
                /// </summary>
                public static readonly BundleKey ResetUsagesCount = "uts_resets_count";
            }

            public static class Config
            {
                /// <summary>
                /// The fixed blueprint id that Materialize looks up.
                /// </summary>
                public static readonly BlueprintId SourceBlueprintId = BlueprintId.ValueOf("UpgradeTokensShopResets");

                public static readonly BundleKey CurrencyName = "Currency";
                public static readonly BundleKey CurrencyAmount = "Amount";
            }
        }

        public interface Data
        {
            Item Item { get; }

            Description Description { get; }
        }
    }
}
