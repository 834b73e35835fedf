/*
 * Immutable record of one upgrade-token offer in a day's set for the upgrade tokens shop: which
 * token it is, its kind and category, the purchase cap and the price.
 */
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Jas.Meta.Model.Upgrades;

namespace Talvitec.Jas.Meta.Model.Shops
{
	public class UpgradeTokensShopDaySetEntry
	{
		public readonly Currency UpgradeToken;
		public readonly UpgradeKind UpgradeTokenKind;
		public readonly int UpgradeTokenLimit;
		public readonly Price Price;
		/// <summary>
		/// A single flag decides the limit period, so an entry's limit is either daily or weekly,
		/// never both; IsWeeklyLimits is only its negation.
		/// </summary>
		public readonly bool IsDailyLimits;
		public readonly UpgradeTokenCategory Category;

		public bool IsWeeklyLimits => !IsDailyLimits;

		public UpgradeTokensShopDaySetEntry(
			Currency upgradeToken,
			UpgradeKind upgradeTokenKind,
			int upgradeTokenLimit,
			Price price,
			bool isDailyLimits,
			UpgradeTokenCategory category)
		{
			UpgradeToken = upgradeToken;
			UpgradeTokenKind = upgradeTokenKind;
			UpgradeTokenLimit = upgradeTokenLimit;
			Price = price;
			IsDailyLimits = isDailyLimits;
			Category = category;
		}
	}
}
