/*
 * Immutable description of one loot box shop slot: its id, rarity and reward contents, plus a
 * price and a daily limit that are each carried as a Maybe, so their absence is explicit rather
 * than a default value.
 */
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Jas.Meta.Model.Rewards;

namespace Talvitec.Jas.Meta.Model.Shops.LootBox
{
	public class LootBoxShopSlotDescription
	{
		public readonly string Id;
		public readonly Rarity Rarity;
		public readonly RewardsContainer Reward;
		public readonly Maybe<Price> Price;
		public readonly Maybe<DailyLimitDescription> DailyLimit;

		public LootBoxShopSlotDescription(
			string id,
			Rarity rarity,
			RewardsContainer reward,
			Maybe<Price> price,
			Maybe<DailyLimitDescription> dailyLimit)
		{
			Id = id;
			Rarity = rarity;
			Reward = reward;
			Price = price;
			DailyLimit = dailyLimit;
		}
	}
}
