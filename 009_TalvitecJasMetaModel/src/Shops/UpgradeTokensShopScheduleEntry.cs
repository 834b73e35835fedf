/*
 * Immutable row of the upgrade tokens shop schedule, built by UpgradeTokensShopScheduleLoader from
 * the intermediate config. It holds a week number, an optional day of week, the token with its
 * derived kind and category, a purchase limit and a price.
 */
using System;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Jas.Meta.Model.Upgrades;

namespace Talvitec.Jas.Meta.Model.Shops
{
	public class UpgradeTokensShopScheduleEntry
	{
		public readonly int Week;
		/// <summary>
		/// None when the intermediate row has no Day key, which the parser produces both for an
		/// absent day and for the "*" value.
		/// </summary>
		public readonly Maybe<DayOfWeek> DayOfWeek;
		public readonly Currency UpgradeToken;
		public readonly UpgradeKind UpgradeTokenKind;
		public readonly int UpgradeTokenLimit;
		public readonly Price Price;
		public readonly UpgradeTokenCategory Category;

		public UpgradeTokensShopScheduleEntry(
			int week,
			Maybe<DayOfWeek> dayOfWeek,
			Currency upgradeToken,
			UpgradeKind upgradeTokenKind,
			int upgradeTokenLimit,
			Price price,
			UpgradeTokenCategory category)
		{
			Week = week;
			DayOfWeek = dayOfWeek;
			UpgradeToken = upgradeToken;
			UpgradeTokenKind = upgradeTokenKind;
			UpgradeTokenLimit = upgradeTokenLimit;
			Price = price;
			Category = category;
		}
	}
}
