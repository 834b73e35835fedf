/*
 * Describes a currency move paid for an item upgrade. It records the item's blueprint id, type,
 * faction and new level in the analytics event, under the shared currency-move keys plus keys
 * specific to upgrades.
 */
using Talvitec.Jas.Meta.Model.Upgrades;
using Talvitec.Meta.Engine.Commons;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Wallets
{
    public class UpgradeItemCurrencyMoveReason : ICurrencyMoveReason
    {
        private static readonly BundleValue UpgradeCategory = "upgrade";

        /// <summary>
        /// Event keys used only by upgrade reasons, written next to the shared
        /// CurrencyMoveReason.Keys.
        /// </summary>
        private static readonly BundleKey UpgradeLevel = "level";
        private static readonly BundleKey UpgradePerkBranch = "perk_branch";
        private static readonly BundleKey UpgradePerkLevel = "perk_level";
        
        private readonly BlueprintId _itemId;
        private readonly string _itemType;
        private readonly string _faction;
        private readonly int _newLevel;
        /// <summary>
        /// Perk branch and perk level are optional and checked separately, so either one can be
        /// written without the other.
        /// </summary>
        private readonly Maybe<int> _perkBranch;
        private readonly Maybe<int> _perkLevel;

        public UpgradeItemCurrencyMoveReason(BlueprintId itemId, string itemType, string faction, int newLevel,
            Maybe<int> perkBranch, Maybe<int> perkLevel)
        {
            _itemId = itemId;
            _itemType = itemType;
            _faction = faction;
            _newLevel = newLevel;
            _perkBranch = perkBranch;
            _perkLevel = perkLevel;
        }

        /// <summary>
        /// Like a purchase, but with category "upgrade" and the new level; the perk keys are
        /// written only for a perk upgrade.
        /// </summary>
        public void FillAnalyticsEventAttrs(Bundle eventAttr)
        {
            // The blueprint id is stored through its Value.
            eventAttr[CurrencyMoveReason.Keys.ItemId] = _itemId.Value;
            eventAttr[CurrencyMoveReason.Keys.Category] = UpgradeCategory;
            eventAttr[CurrencyMoveReason.Keys.SubCategory] = _itemType;
            eventAttr[CurrencyMoveReason.Keys.Faction] = _faction;
            // The level is always written, even for a perk upgrade.
            eventAttr[UpgradeLevel] = _newLevel;
            if (_perkBranch.TryGet(out var perkBranch))
            {
                eventAttr[UpgradePerkBranch] = perkBranch;
            }
            if (_perkLevel.TryGet(out var perkLevel))
            {
                eventAttr[UpgradePerkLevel] = perkLevel;
            }
        }
    }
}
