/*
 * Holds a loot box shop's slots keyed by string, and reports the shop as enabled whenever at least
 * one slot exists.
 */
using System.Collections.Generic;

namespace Talvitec.Jas.Meta.Model.Shops.LootBox
{
	public class LootBoxShopDescription
	{
		public readonly IReadOnlyDictionary<string, LootBoxShopSlotDescription> Slots;

		public bool IsEnabled => Slots.Count > 0;

		public LootBoxShopDescription(IReadOnlyDictionary<string, LootBoxShopSlotDescription> slots)
		{
			Slots = slots;
		}
	}
}
