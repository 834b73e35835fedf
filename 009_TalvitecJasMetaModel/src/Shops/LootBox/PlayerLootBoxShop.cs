/*
 * Per-player loot box shop state. It creates one slot wrapper per described slot, and each wrapper
 * reads and writes its own sub-bundle of a single player item, so purchase counters persist with
 * the player. Buy draws a fresh random seed, hands the slot a generator built from it, and stores
 * the seed afterwards. GetLastGrantedRewards rebuilds a generator from that stored seed and opens
 * the slot's reward with it. Only one seed is stored for the whole shop, not one per slot.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Meta.Model.Analytics;
using Talvitec.Jas.Meta.Model.Rewards;
using Talvitec.Jas.Meta.Model.Utils;
using Talvitec.Jas.Meta.Model.Wallets;
using Talvitec.Meta.Engine.Core.Engine.Model;
using MathNet.Numerics.Random;

namespace Talvitec.Jas.Meta.Model.Shops.LootBox;

/// <summary>
/// Класс данных "Магазин лутбоксов" игрока
/// </summary>
public class PlayerLootBoxShop
{
    public readonly LootBoxShopDescription Description;

    /// <summary>
    /// Словарь слотов
    /// </summary>
    public readonly IReadOnlyDictionary<string, PlayerLootBoxShopSlot> Slots;

    private readonly LazyBundle _backedBundle;


    public PlayerLootBoxShop(Talvitec.Meta.Engine.Core.Engine.Model.Player player, LootBoxShopDescription description)
    {
        // All shop state lives under one player item, whose id equals the loot box shop blueprint
        // id, and each slot gets a nested LazyBundle under its slot id.
        LazyBundle backedBundle = new(player.Items, BackedItemId);

        Dictionary<string, PlayerLootBoxShopSlot> slots = new(description.Slots.Count);

        foreach (var (slotId, slotDescription) in description.Slots)
        {
            PlayerLootBoxShopSlot slot = new(
                slotDescription,
                new LazyBundle(backedBundle, slotId));
            slots.Add(slotId, slot);
        }

        Description = description;
        Slots = slots;

        _backedBundle = backedBundle;
    }


    /// <summary>
    /// Купить случайный лутбокс
    /// </summary>
    /// <param name="slotId">Id слота</param>
    /// <param name="now">Момент времени для проверки лимитов</param>
    /// <param name="wallet">Кошелек</param>
    /// <param name="rewardsGranter">Выдатчик наград</param>
    public void Buy(string slotId, DateTime now, JasWallet wallet, IMetaAnalytics analytics, IRewardsGranter rewardsGranter)
    {
        // The dictionary indexer throws KeyNotFoundException for an unknown id, unlike GetSlot's
        // InvalidOperationException.
        PlayerLootBoxShopSlot slot = Slots[slotId];

        var seed = RandomSeed.Guid();
        Xorshift random = new(seed);

        slot.Buy(now, wallet, analytics, rewardsGranter, random);

        // The seed is saved only after slot.Buy returns, so a purchase that throws leaves the
        // previous seed in place.
        Seed = seed;
    }

    /// <summary>
    /// Получить полученные последний раз награды
    /// </summary>
    /// <param name="slotId">Id слота</param>
    public IEnumerable<IRewardThing> GetLastGrantedRewards(string slotId)
    {
        PlayerLootBoxShopSlot slot = GetSlot(slotId);
        // Before any purchase, Seed reads 0, so the reward is then opened with seed 0.
        Xorshift random = new(Seed);
        return slot.Description.Reward.Open(random);
    }

    public PlayerLootBoxShopSlot GetSlot(string id)
    {
        if (!Slots.TryGetValue(id, out var slot))
        {
            throw new InvalidOperationException("Slot not found: id=" + id);
        }

        return slot;
    }


    private int Seed
    {
        // The seed is stored in the shop's own bundle, next to the per-slot sub-bundles.
        get => _backedBundle.GetAsInt(SeedKey, 0);
        set => _backedBundle[SeedKey] = value;
    }


    private static readonly BundleKey SeedKey = "seed";
    private static readonly ItemId BackedItemId = ItemId.ValueOf(Config.Keys.DescriptionBlueprintId.Value);
}
