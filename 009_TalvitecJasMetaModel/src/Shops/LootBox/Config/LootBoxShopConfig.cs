/*
 * Converts the loot box shop between its config forms and the model. RawToModel validates the flat
 * raw rows and collects errors. InternalToModel reads the nested internal rows without validation,
 * and ModelToInternal writes a description back into that internal form. All three work on one
 * blueprint whose rows are shop slots keyed by slot id, each with a rarity, a reward, an optional
 * price and an optional purchase limit. A missing time frame is filled with
 * DailyLimitDescription.DefaultTimeFrame on reading and omitted on writing when it equals that
 * default, so the value survives a round trip.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Shops.LootBox;
using Talvitec.Jas.Meta.Model.Shops.LootBox.Config;
using Talvitec.Jas.Meta.Model.Purchases;
using Talvitec.Jas.Meta.Model.Rewards;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Meta.Model.Utils;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using static Talvitec.Meta.Engine.Core.Commons.Maybe;
using static Talvitec.Jas.Meta.Model.Config.ValidationHelpers;
using LootBoxKeys = Talvitec.Jas.Meta.Model.Shops.LootBox.Config.Keys;

namespace Talvitec.Jas.Meta.Model.Shops.LootBox.Config;

public static class LootBoxShopConfig
{
    /// <summary>
    /// Reads fields with the indexer and As* conversions and collects no errors. The reward id is
    /// resolved through the given rewards.
    /// </summary>
    public static LootBoxShopDescription InternalToModel(GameConfig internalGameConfig, RewardsCollection rewards)
    {
        Maybe<Blueprint> blueprintMaybe = internalGameConfig.Blueprints.FindById(Keys.DescriptionBlueprintId);
        // Without the blueprint, the shop has no slots.
        if (!blueprintMaybe.TryGet(out var blueprint))
            return new LootBoxShopDescription(new Dictionary<string, LootBoxShopSlotDescription>(0));

        var data = new Dictionary<string, LootBoxShopSlotDescription>(blueprint.DataList.Count);
        foreach (var bundle in blueprint.DataList)
        {
            var slotId = bundle[LootBoxKeys.Internal.SlotId].AsString();
            var rarity = bundle[LootBoxKeys.Internal.Rarity].AsEnum<Rarity>();
            var rewardId = bundle[LootBoxKeys.Internal.Reward].AsString();
            var reward = rewards.GetById(rewardId);

            // Price and limit are optional sub-bundles, and a row without one gets None.
            var hasPriceBundle = bundle.TryGetAsBundleSnapshot(LootBoxKeys.Internal.PriceBundle, out var priceBundle);
            Maybe<Price> price = hasPriceBundle ? Maybe.Some(AsPrice(priceBundle)) : Maybe<Price>.None;

            var hasLimitBundle = bundle.TryGetAsBundleSnapshot(LootBoxKeys.Internal.LimitBundle, out var limitBundle);
            Maybe<DailyLimitDescription> limit = hasLimitBundle ? Maybe.Some(AsDailyLimit(limitBundle)) : Maybe<DailyLimitDescription>.None;

            LootBoxShopSlotDescription slot = new LootBoxShopSlotDescription(slotId, rarity, reward, price, limit);
            // Dictionary.Add throws on a repeated slot id, whereas RawToModel reports one as a
            // validation error.
            data.Add(slotId, slot);
        }

        return new LootBoxShopDescription(data);
    }

    /// <summary>
    /// The inverse of InternalToModel: one "loot_box_shop" blueprint with a row per slot, or none
    /// for a shop with no slots (which InternalToModel reads back as empty).
    /// </summary>
    public static IEnumerable<Blueprint> ModelToInternal(LootBoxShopDescription description)
    {
        if (!description.IsEnabled)
            return Array.Empty<Blueprint>();

        var rows = new List<BundleSnapshot>(description.Slots.Count);
        foreach (var slot in description.Slots.Values)
        {
            // Rarity is written as its enum name, which InternalToModel reads back with AsEnum.
            // The reward is written by its id, which InternalToModel resolves through the
            // RewardsCollection.
            var bundle = new Bundle
            {
                [LootBoxKeys.Internal.SlotId] = slot.Id,
                [LootBoxKeys.Internal.Rarity] = slot.Rarity.ToString(),
                [LootBoxKeys.Internal.Reward] = slot.Reward.Id,
            };
            // Optional parts are written only when present, matching the TryGetAsBundleSnapshot
            // checks on reading.
            if (slot.Price.TryGet(out var price))
                bundle[LootBoxKeys.Internal.PriceBundle] = AsBundle(price);
            if (slot.DailyLimit.TryGet(out var limit))
                bundle[LootBoxKeys.Internal.LimitBundle] = AsBundle(limit);
            rows.Add(bundle.CreateSnapshot());
        }

        // The blueprint is created with an empty tag set.
        return new[] { new Blueprint(Keys.DescriptionBlueprintId, rows, new HashSet<Tag>()) };
    }

    /// <summary>
    /// Reads the internal price sub-bundle, where currency and amount are both read with the
    /// indexer.
    /// </summary>
    private static Price AsPrice(BundleSnapshot bundle)
    {
        Currency currency = bundle[LootBoxKeys.Internal.Price.Currency].AsCurrency();
        int amount = bundle[LootBoxKeys.Internal.Price.Amount].AsInt();
        return new Price(currency, amount);
    }

    /// <summary>
    /// The time frame is optional in the sub-bundle; for example, a bundle holding only count 3
    /// gives a limit of 3 per 24 hours.
    /// </summary>
    private static DailyLimitDescription AsDailyLimit(BundleSnapshot bundle)
    {
        int count = bundle[LootBoxKeys.Internal.Limit.Count].AsInt();
        TimeSpan timeFrame = bundle.FindAsTimeSpan(LootBoxKeys.Internal.Limit.TimeFrame)
            .GetOrElse(DailyLimitDescription.DefaultTimeFrame);
        return new DailyLimitDescription(count, timeFrame);
    }

    /// <summary>
    /// The currency is stored by its name, which AsPrice reads back with AsCurrency.
    /// </summary>
    private static BundleSnapshot AsBundle(Price price)
    {
        return new Bundle
        {
            [LootBoxKeys.Internal.Price.Currency] = price.Currency.Name,
            [LootBoxKeys.Internal.Price.Amount] = price.Amount,
        }.CreateSnapshot();
    }

    private static BundleSnapshot AsBundle(DailyLimitDescription limit)
    {
        var bundle = new Bundle
        {
            [LootBoxKeys.Internal.Limit.Count] = limit.Count,
        };

        // The default time frame is left out, matching AsDailyLimit's fallback; for example, a
        // 12-hour frame is written but a 24-hour one is not.
        if (limit.TimeFrame != DailyLimitDescription.DefaultTimeFrame)
            bundle[LootBoxKeys.Internal.Limit.TimeFrame] = limit.TimeFrame;

        return bundle.CreateSnapshot();
    }

    /// <summary>
    /// Validates every row and gathers field errors from all rows instead of stopping at the first.
    /// The implicit conversions turn a description into success and an error or error list into
    /// failure.
    /// </summary>
    public static Validated<LootBoxShopDescription, Error> RawToModel(GameConfig rawGameConfig,
        RewardsIntermediateConfig rewards)
    {
        Maybe<Blueprint> blueprintMaybe = rawGameConfig.Blueprints.FindById(Keys.DescriptionBlueprintId);
        if (!blueprintMaybe.TryGet(out var blueprint))
            return new LootBoxShopDescription(new Dictionary<string, LootBoxShopSlotDescription>(0));

        List<Error>? errors = null;

        var data = new Dictionary<string, LootBoxShopSlotDescription>(blueprint.DataList.Count);
        foreach (var bundle in blueprint.DataList)
        {
            // StripErrors moves a failure into errors, which stays null while every field so far
            // is valid; the checks below rely on that null.
            var slotId = bundle.ValidatedNotEmptyString(blueprint, LootBoxKeys.Raw.SlotId).StripErrors(ref errors);
            var rarity = bundle.ValidatedEnum<Rarity>(blueprint, LootBoxKeys.Raw.Rarity).StripErrors(ref errors);
            var reward = bundle.ValidatedRewardsContainer(blueprint, LootBoxKeys.Raw.Reward, rewards).StripErrors(ref errors);
            var price =
                ParsePrice(bundle, blueprint)
                    .StripErrors(ref errors);
            var limit = ParseLimit(bundle, blueprint)
                .StripErrors(ref errors);

            // errors is shared across rows, so after the first failing row every later row is
            // still validated but never added or checked for duplicates.
            if (errors is not null)
                continue;

            LootBoxShopSlotDescription slot = new LootBoxShopSlotDescription(slotId, rarity, reward, price, limit);
            // TryAdd rejects a repeated slot id. The first occurrence is kept, and validation
            // stops at once with a single error, since no field errors exist at that point.
            if (data.TryAdd(slotId, slot))
                continue;
            return new Error(source: ValidationHelpers.Source(blueprint), location: ValidationHelpers.Location(LootBoxKeys.Raw.SlotId),
                "Duplicate value: " + slotId);
        }

        if (errors != null)
            return errors;

        return new LootBoxShopDescription(data);
    }

    /// <summary>
    /// Reports format errors from either field first. With none, it returns None when both fields
    /// are absent, a Price when both are present, and otherwise a "Value required" error on the
    /// missing field; for example, amount 50 without a currency fails at price/currency.
    /// </summary>
    private static Validated<Maybe<Price>, Error> ParsePrice(BundleSnapshot source, Blueprint location)
    {
        List<Error>? errors = null;

        var currencyNameMaybe = source.ValidatedCurrencyOpt(location, LootBoxKeys.Raw.PriceCurrency).StripErrors(ref errors);
        var amountMaybe = source.ValidatedIntOpt(location, LootBoxKeys.Raw.PriceAmount, min: 1).StripErrors(ref errors);

        if (errors is not null)
            return errors;

        var hasCurrency = currencyNameMaybe.TryGet(out var currency);
        var hasAmount = amountMaybe.TryGet(out var amount);

        // Both are missing -> None
        if (!hasCurrency && !hasAmount)
            return Validated<Maybe<Price>, Error>.Success(Maybe<Price>.None);

        // Both exist -> Some(...)
        if (hasCurrency && hasAmount)
            return Maybe.Some(new Price(currency!, amount));

        // Only one exists -> Error
        if (!hasCurrency)
        {
            return new Error(
                source: ValidationHelpers.Source(location),
                location: ValidationHelpers.Location(LootBoxKeys.Raw.PriceCurrency),
                "Value required");
        }

        return new Error(
            source: ValidationHelpers.Source(location),
            location: ValidationHelpers.Location(LootBoxKeys.Raw.PriceAmount),
            "Value required");
    }
    

    /// <summary>
    /// The count alone decides whether a limit exists: without it the result is None even when a
    /// time frame is set. For example, count 5 with no time frame gives 5 per DefaultTimeFrame, and
    /// counts below 1 fail validation.
    /// </summary>
    private static Validated<Maybe<DailyLimitDescription>, Error>
        ParseLimit(BundleSnapshot source, Blueprint location)
    {
        List<Error>? errors = null;

        var intMaybe = source
            .ValidatedIntOpt(location, LootBoxKeys.Raw.LimitCount, min: 1)
            .StripErrors(ref errors);
        var timeSpanMaybe = source.ValidatedTimeSpanOpt(location, LootBoxKeys.Raw.LimitTimeFrame)
            .StripErrors(ref errors);

        if (errors is not null)
            return errors;

        if (!intMaybe.TryGet(out var count))
            return None<DailyLimitDescription>();

        return Maybe.Some(new DailyLimitDescription(count, timeSpanMaybe.GetOrElse(DailyLimitDescription.DefaultTimeFrame)));
    }
}
