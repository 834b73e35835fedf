/*
 * Turns the raw soft and hard currency pack tables of a game config into one intermediate shop
 * blueprint, or into a list of errors. Parse looks up both tables, runs ParsePacks over each with
 * the matching entry parser, and joins the two results into one bundle with a soft key and a hard
 * key. Each entry parser validates one row's fields and builds a bundle for that row. Errors are
 * gathered across fields, rows and tables rather than stopping at the first one. The pack entry
 * classes at the end hold the fields that a soft or hard pack carries.
 */
using System.Collections.Generic;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Meta.Model.Purchases;
using Talvitec.Jas.Meta.Model.Rewards;
using Validation = Talvitec.Meta.Engine.Core.Commons.Validation;

namespace Talvitec.Jas.Meta.Model.Shops.CurrencyShopImpl
{
    public static class CurrencyShopParser
    {
        public static Validated<Blueprint, Error> Parse(
            GameConfig source, RewardsIntermediateConfig rewards,
            ICollection<BlueprintId> blueprintsToRemoveFromSource)
        {
            // The list stays null until the first error, so a null list means both tables were
            // found.
            List<Error> errors = null;

            if (!source.Blueprints.TryGetById(Keys.CurrencyShop.RawConfig.SoftBlueprintId, out var softBp))
            {
                errors = new List<Error>
                    {new Error("Game config", "Game config", $"Soft packs configuration not found (table_id={Keys.CurrencyShop.RawConfig.SoftBlueprintId.Value})")};
            }

            // This is checked even when the soft table is missing, so both absences are reported
            // together.
            if (!source.Blueprints.TryGetById(Keys.CurrencyShop.RawConfig.HardBlueprintId, out var hardBp))
            {
                (errors ??= new List<Error>())
                    .Add(new Error("Game config", "Game config", $"Hard packs configuration not found (table_id={Keys.CurrencyShop.RawConfig.HardBlueprintId.Value})"));
            }

            // Returns before either table is read, and on this path the raw ids are not added to
            // the removal list.
            if (errors != null)
                return errors;

            // Each Join hands out its parsed value through an out variable, and the Produce lambda
            // reads those values to build the snapshot blueprint.
            var result = Validation.Join(ParsePacks(softBp, rewards, ParseSoftPackEntry), out var softPacks)
                .Join(ParsePacks(hardBp, rewards, ParseHardPackEntry), out var hardPacks)
                .Produce(() =>
                {
                    var bundle = new Bundle
                    {
                        [Keys.CurrencyShop.IntermediateConfig.SoftPacks] = softPacks,
                        [Keys.CurrencyShop.IntermediateConfig.HardPacks] = hardPacks,
                    };

                    return new Blueprint(Keys.CurrencyShop.IntermediateConfig.ShopBlueprintId,
                        bundle.CreateSnapshot(), Tags.Empty);
                });
            
            // Both raw tables are queued for removal whenever they were found, whether or not
            // their entries parsed.
            blueprintsToRemoveFromSource.Add(Keys.CurrencyShop.RawConfig.SoftBlueprintId);
            blueprintsToRemoveFromSource.Add(Keys.CurrencyShop.RawConfig.HardBlueprintId);

            return result;
        }
        
        /// <summary>
        /// Runs the entry parser on every row and keys each successful result by its position,
        /// starting at 0.
        /// </summary>
        private static Validated<Bundle, Error> ParsePacks(
            Blueprint blueprint, RewardsIntermediateConfig rewards,
            System.Func<Blueprint, BundleSnapshot, RewardsIntermediateConfig, Validated<Bundle, Error>> parser)
        {
            var result = new Bundle();
            List<Error> errors = null;

            var entryIndex = 0;
            foreach (var entrySource in blueprint.DataList)
            {
                var entryResult = parser(blueprint, entrySource, rewards);

                // A failed row adds its errors and the loop keeps going, so every bad row is
                // reported in one pass.
                if (entryResult.IsFail)
                {
                    entryResult.CollectErrorsTo(ref errors);
                }
                else
                {
                    // The index advances only on success, so rows get keys 0, 1, 2 in order. Any
                    // failure makes the whole table return errors below anyway.
                    result[(BundleKey)entryIndex] = entryResult.Model;
                    entryIndex++;
                }
            }

            if (errors != null)
                return errors;

            return result;
        }

        private static Validated<Bundle, Error> ParseSoftPackEntry(Blueprint blueprint, BundleSnapshot entrySource, RewardsIntermediateConfig rewards)
        {
            // Only the reward check inside the Produce lambda fills this list, and that check sits
            // outside the Join chain.
            List<Error> errors = null;
            
            var result = Validation.Join(
                    ValidationHelpers.ValidatedNotEmptyString(entrySource, blueprint, Keys.CurrencyShop.RawConfig.PackId),
                    out var packId)
                .Join(ValidationHelpers.ValidatedNotEmptyString(entrySource, blueprint, Keys.CurrencyShop.RawConfig.Reward),
                    out var rewardId)
                .Join(ValidationHelpers.ValidatedPrice(entrySource, blueprint), out var price)
                .Join(ValidationHelpers.ValidatedStringOpt(entrySource, blueprint,
                        Keys.CurrencyShop.RawConfig.AppealLocalizedKey),
                    out var appealLocalizedKey)
                .Join(ValidationHelpers.ValidatedBoolOpt(entrySource, blueprint,
                        Keys.CurrencyShop.RawConfig.HasHighlight),
                    out var hasHighlight)
                .Produce(() =>
                {
                    // A reward id that passed the non-empty check but names no container in
                    // rewards makes the whole entry fail, through the check after Produce.
                    if (rewardId != null && !rewards.Contains(rewardId))
                    {
                        errors ??= new List<Error>();
                        errors.Add(new Error(ValidationHelpers.Source(blueprint), 
                            ValidationHelpers.Location(Keys.CurrencyShop.RawConfig.Reward), 
                            "Rewards container not exists: " + rewardId)); 
                    }
                    
                    var bundle = new Bundle();
                    
                    bundle.Set(Keys.CurrencyShop.IntermediateConfig.Id, packId);
                    bundle.Set(Keys.CurrencyShop.IntermediateConfig.Reward, rewardId);
                    // The price is stored as a currency name and an amount under separate keys.
                    bundle.Set(Keys.CurrencyShop.IntermediateConfig.PriceCurrencyName, price.Currency.Name);
                    bundle.Set(Keys.CurrencyShop.IntermediateConfig.PriceCurrencyAmount, price.Amount);
                    // A missing highlight flag is written as false, while a missing appeal key
                    // leaves its entry out of the bundle.
                    bundle.Set(Keys.CurrencyShop.IntermediateConfig.HasHighlight, hasHighlight.GetOrElse(false));
                    if (appealLocalizedKey.TryGet(out var appealLocalizedKeyValue))
                    {
                        bundle.Set(Keys.CurrencyShop.IntermediateConfig.AppealLocalizedKey, appealLocalizedKeyValue);
                    }
                    
                    return bundle;
                });

            // This overrides whatever Produce returned, so a bad reward id fails the row even when
            // every field was valid.
            if (errors != null)
                return errors;

            return result;
        }
        
        /// <summary>
        /// A hard pack needs only a non-empty store product id, which is also its pack id. The appeal
        /// key and highlight flag are optional, as for soft packs.
        /// </summary>
        private static Validated<Bundle, Error> ParseHardPackEntry(Blueprint blueprint, BundleSnapshot entrySource, RewardsIntermediateConfig rewards)
        {
            return Validation.Join(
                    ValidationHelpers.ValidatedNotEmptyString(entrySource, blueprint, Keys.CurrencyShop.RawConfig.Iap),
                    out var iapId)
                
                .Join(ValidationHelpers.ValidatedStringOpt(entrySource, blueprint,
                        Keys.CurrencyShop.RawConfig.AppealLocalizedKey),
                    out var appealLocalizedKey)
                .Join(ValidationHelpers.ValidatedBoolOpt(entrySource, blueprint,
                        Keys.CurrencyShop.RawConfig.HasHighlight),
                    out var hasHighlight)
                
                .Produce(() =>
                {
                    var bundle = new Bundle();
                    
                    bundle.Set(Keys.CurrencyShop.IntermediateConfig.Id, iapId);
                    bundle.Set(Keys.CurrencyShop.IntermediateConfig.Iap, iapId);
                    bundle.Set(Keys.CurrencyShop.IntermediateConfig.HasHighlight, hasHighlight.GetOrElse(false));
                    if (appealLocalizedKey.TryGet(out var appealLocalizedKeyValue))
                    {
                        bundle.Set(Keys.CurrencyShop.IntermediateConfig.AppealLocalizedKey, appealLocalizedKeyValue);
                    }
                    
                    return bundle;
                });
        }
    }

    /// <summary>
    /// Holds the fields shared by both pack kinds, matching the id, appeal key and highlight keys
    /// that both entry parsers write.
    /// </summary>
    public abstract class CurrencyShopPackEntry
    {
        public string Id { get; }
        public Maybe<string> AppealLocalizationKey { get; }
        public bool HasHighlight { get; }
        
        protected CurrencyShopPackEntry(string id, Maybe<string> appealLocalizationKey, bool hasHighlight)
        {
            Id = id;
            AppealLocalizationKey = appealLocalizationKey;
            HasHighlight = hasHighlight;
        }
    }
    
    /// <summary>
    /// Soft packs add a rewards container and a price, the two fields the soft parser writes beyond
    /// the shared ones.
    /// </summary>
    public class CurrencyShopSoftPackEntry : CurrencyShopPackEntry
    {
        public RewardsContainer RewardsContainer { get; }
        public Price Price { get; }
        
        public CurrencyShopSoftPackEntry(
            string id, RewardsContainer rewardsContainer, Price price, Maybe<string> appealLocalizationKey, bool hasHighlight) 
            : base(id, appealLocalizationKey, hasHighlight)
        {
            RewardsContainer = rewardsContainer;
            Price = price;
        }
    }
    
    /// <summary>
    /// Hard packs add only the store product id, and the hard parser writes that same id as the
    /// pack id.
    /// </summary>
    public class CurrencyShopHardPackEntry : CurrencyShopPackEntry
    {
        public IapProductId IapProductId { get; }
        
        public CurrencyShopHardPackEntry(
            string id, IapProductId iapProductId, Maybe<string> appealLocalizationKey, bool hasHighlight) 
            : base(id, appealLocalizationKey, hasHighlight)
        {
            IapProductId = iapProductId;
        }
    }
}
