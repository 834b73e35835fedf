using System;
using System.Linq;
using MathNet.Numerics.Random;
using Talvitec.Jas.Meta.Model.Analytics;
using Talvitec.Jas.Meta.Model.Rewards;
using Talvitec.Jas.Meta.Model.Utils;
using Talvitec.Jas.Meta.Model.Wallets;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Shops.LootBox;

/// <summary>
/// Player state for one slot: when the current limit period started and how many purchases fell in
/// it.
/// </summary>
public class PlayerLootBoxShopSlot
{
    public readonly LootBoxShopSlotDescription Description;

    private readonly LazyBundle _backedBundle;

    public PlayerLootBoxShopSlot(LootBoxShopSlotDescription description, LazyBundle backedBundle)
    {
        Description = description;
        _backedBundle = backedBundle;
    }

    public string Id => Description.Id;
    public Rarity Rarity => Description.Rarity;
    public Maybe<Price> Price => Description.Price;

    /// <summary>
    /// Checks the limit, takes the price, then grants the slot's rewards with the given generator,
    /// so the caller's seed replays them. A purchase counts into the period it falls in; the first
    /// purchase after a period ends starts a new one.
    /// </summary>
    public void Buy(DateTime now, JasWallet wallet, IMetaAnalytics analytics, IRewardsGranter rewardsGranter, Xorshift random)
    {
        if (HasDailyLimit(now, out var limitState) && limitState.AvailableCount <= 0)
        {
            throw new InvalidOperationException($"Daily limit reached for slot {Id} until {limitState.NextResetAt:O}");
        }

        var purchaseEvent = new ShopPurchaseEventBuilder().LootBoxId(Id);
        if (Price.TryGet(out var price))
        {
            wallet.Withdraw(price, CurrencyMoveReason.BuyLootBoxInShop(Rarity));
            purchaseEvent.Spent(price);
        }
        else
        {
            purchaseEvent.SpentNothing();
        }

        if (Description.DailyLimit.TryGet(out var limit))
        {
            if (!IsInPeriod(now, limit))
            {
                DayStartedAt = now;
                PurchasesCount = 0;
            }
            PurchasesCount++;
        }

        var rewards = rewardsGranter.Grant(Description.Reward, random);
        foreach (var currency in rewards.OfType<RewardThingCurrency>())
        {
            purchaseEvent.RegisterGrantedCurrency(currency.Currency, currency.Amount);
        }
        purchaseEvent.TrackTo(analytics);
    }

    /// <summary>
    /// False for a slot without a limit. Otherwise the state counts the purchases of the current
    /// period; with none, the whole count is available and the reset is a full time frame away.
    /// </summary>
    public bool HasDailyLimit(DateTime now, out DailyLimitState state)
    {
        if (!Description.DailyLimit.TryGet(out var limit))
        {
            state = default;
            return false;
        }

        state = IsInPeriod(now, limit)
            ? new DailyLimitState(limit.Count, Math.Max(0, limit.Count - PurchasesCount), DayStartedAt + limit.TimeFrame)
            : new DailyLimitState(limit.Count, limit.Count, now + limit.TimeFrame);
        return true;
    }

    private bool IsInPeriod(DateTime now, DailyLimitDescription limit) =>
        DayStartedAt != DateTime.MinValue && now < DayStartedAt + limit.TimeFrame;

    private DateTime DayStartedAt
    {
        // Reads as DateTime.MinValue until a value has been stored.
        get => _backedBundle.FindAsDateTime(DayStartedAtKey).GetOrElse(DateTime.MinValue);
        set => _backedBundle[DayStartedAtKey] = value;
    }

    private int PurchasesCount
    {
        get => _backedBundle.GetAsInt(PurchasesCountKey, 0);
        set => _backedBundle[PurchasesCountKey] = value;
    }

    /// <summary>
    /// These key names are saved in player data. Renaming them loses existing values.
    /// </summary>
    private static readonly BundleKey DayStartedAtKey = "day_started_at";
    private static readonly BundleKey PurchasesCountKey = "purchases";
}

/// <summary>
/// Snapshot of a slot's limit: how many are allowed per period, how many are still available, and
/// when the count resets.
/// </summary>
public readonly struct DailyLimitState
{
    public readonly int TotalCount;
    public readonly int AvailableCount;
    public readonly DateTime NextResetAt;

    public DailyLimitState(int totalCount, int availableCount, DateTime nextResetAt)
    {
        TotalCount = totalCount;
        AvailableCount = availableCount;
        NextResetAt = nextResetAt;
    }
}
