using Talvitec.Jas.Meta.Model.Utils;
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
