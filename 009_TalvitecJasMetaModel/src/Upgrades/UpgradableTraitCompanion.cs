/*
 * Extension methods that let any IUpgradableItem be queried and upgraded directly. Each one
 * forwards to the item's UpgradableTrait, so the rules, the exceptions and the history side
 * effects are those of the trait.
 */
using System.Collections.Generic;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Jas.Meta.Model.Analytics;
using Talvitec.Jas.Meta.Model.Progressions;
using Talvitec.Jas.Meta.Model.Wallets;

namespace Talvitec.Jas.Meta.Model.Upgrades
{
    public static class UpgradableTraitCompanion
    {
        public static bool IsMaxLevelReached(this IUpgradableItem item)
        {
            return item.UpgradableTrait.IsMaxLevelReached;
        }

        public static int Level(this IUpgradableItem item)
        {
            return item.UpgradableTrait.Level;
        }

        /// <summary>
        /// The result has an entry only for branches with at least one chosen perk, and it is empty
        /// when the item has no upgrade history.
        /// </summary>
        public static IReadOnlyDictionary<int/*perk branch number*/, int/*selected perk level*/> PerksLevels(this IUpgradableItem item)
        {
            return item.UpgradableTrait.GetPerksLevels();
        }

        public static Maybe<BundleValue> GetActualValue(this IUpgradableItem item, BundleKey attribute)
        {
            return item.UpgradableTrait.GetActualValue(attribute);
        }

        public static Maybe<int> GetUpgradeBranch(this IUpgradableItem item, int level)
        {
            return item.UpgradableTrait.GetUpgradeBranch(level);
        }

        /// <summary>
        /// Passing None is valid for levels without perks and for perk levels with a single branch.
        /// In all other cases the trait's checks throw before anything is charged.
        /// </summary>
        public static void UpgradeToNextLevel(this IUpgradableItem item, Maybe<int> selectedBranchOpt, JasWallet wallet, IMetaAnalytics analytics)
        {
            item.UpgradableTrait.UpgradeToNextLevel(selectedBranchOpt, wallet, analytics);
        }
    }
}
