/*
 * Builds a CurrencyShopDescription from the game config. It looks up the currency shop blueprint
 * and reads its two nested bundles of pack definitions. Each soft-pack row becomes an entry with a
 * resolved reward and a currency price. Each hard-pack row becomes an entry keyed by an in-app
 * product id. Reward ids are resolved through the RewardsCollection passed in. When the blueprint
 * is absent, the shared empty description is returned instead.
 */
using System.Collections.Generic;
using Talvitec.Jas.Meta.Model.Purchases;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Meta.Model.Rewards;
using Talvitec.Jas.Meta.Model.Utils;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Shops.CurrencyShopImpl;

public static class CurrencyShopLoader
{
    public static CurrencyShopDescription LoadShopDescription(GameConfig source, RewardsCollection rewards)
    {
        // A missing blueprint is not an error here; it means the shop has no packs.
        Maybe<Blueprint> blueprintMaybe = source.Blueprints.FindById(Keys.CurrencyShop.IntermediateConfig.ShopBlueprintId);
        if (blueprintMaybe.TryGet(out var blueprint))
            return LoadCurrencyShopDescriptionInternal(blueprint, rewards);

        return CurrencyShopDescription.Empty;
    }

    private static CurrencyShopDescription LoadCurrencyShopDescriptionInternal(Blueprint source,
        RewardsCollection rewards)
    {
        List<CurrencyShopSoftPackEntry> softEntries = new List<CurrencyShopSoftPackEntry>();
        List<CurrencyShopHardPackEntry> hardEntries = new List<CurrencyShopHardPackEntry>();

        // Soft and hard packs are separate nested bundles inside the blueprint, and their rows are
        // addressed by position rather than by name.
        BundleSnapshot softDefinitions = source
            .Get(Keys.CurrencyShop.IntermediateConfig.SoftPacks)
            .AsBundleSnapshot();


        BundleSnapshot hardDefinitions = source
            .Get(Keys.CurrencyShop.IntermediateConfig.HardPacks)
            .AsBundleSnapshot();


        // Row i is looked up with the index cast to a BundleKey, so three entries are read as keys
        // 0, 1 and 2.
        for (var i = 0; i < softDefinitions.EntriesCount; i++)
        {
            var definition = softDefinitions[(BundleKey)i].AsBundleSnapshot();

            string id =
                definition
                    .Get(Keys.CurrencyShop.IntermediateConfig.Id).AsString();
            string rewardId =
                definition
                    .Get(Keys.CurrencyShop.IntermediateConfig.Reward).AsString();
            
            // The reward is resolved now, so each entry holds the reward container itself rather
            // than its id.
            RewardsContainer reward = rewards.GetById(rewardId);
            string priceCurrencyName =
                definition
                    .Get(Keys.CurrencyShop.IntermediateConfig.PriceCurrencyName).AsString();
            int priceCurrencyAmount =
                definition
                    .Get(Keys.CurrencyShop.IntermediateConfig.PriceCurrencyAmount).AsInt();
            // The appeal key is optional: GetAsStringOpt yields a Maybe, whereas the Get(...)
            // reads around it expect their keys to be present.
            Maybe<string> appealKey =
                definition
                    .GetAsStringOpt(Keys.CurrencyShop.IntermediateConfig.AppealLocalizedKey);
            
            var hasHighlight =
                definition
                    .Get(Keys.CurrencyShop.IntermediateConfig.HasHighlight).AsBool();
            
            // Currency.ValueOf turns the configured currency name into a Currency, which is paired
            // with the amount to form the pack's price.
            CurrencyShopSoftPackEntry entry =
                new(id, reward, new Price(Currency.ValueOf(priceCurrencyName), priceCurrencyAmount), appealKey, hasHighlight);
            softEntries.Add(entry);
        }

        // Hard packs carry no price or reward in this config, only the in-app product id they are
        // sold through.
        for (var i = 0; i < hardDefinitions.EntriesCount; i++)
        {
            var definition = hardDefinitions[(BundleKey)i].AsBundleSnapshot();

            string id =
                definition
                    .Get(Keys.CurrencyShop.IntermediateConfig.Id).AsString();
            string iapId =
                definition
                    .Get(Keys.CurrencyShop.IntermediateConfig.Iap).AsString();
            Maybe<string> appealKey =
                definition
                    .GetAsStringOpt(Keys.CurrencyShop.IntermediateConfig.AppealLocalizedKey);

            var hasHighlight =
                definition
                    .Get(Keys.CurrencyShop.IntermediateConfig.HasHighlight).AsBool();

            CurrencyShopHardPackEntry entry = new CurrencyShopHardPackEntry(
                id,
                new IapProductId(iapId),
                appealKey,
                hasHighlight
            );
            hardEntries.Add(entry);
        }

        // Entries keep the order of their config rows.
        return new CurrencyShopDescription(
            softEntries,
            hardEntries
        );
    }
}
