/*
 * Records the analytics attributes for a currency move caused by buying an item. The blueprint id,
 * item type and faction are captured when the reason is created and written later as item id,
 * sub-category and faction, with the category fixed to "buy".
 */
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Wallets
{
    public class BuyItemCurrencyMoveReason : ICurrencyMoveReason
    {
        private readonly BlueprintId _itemId;
        private readonly string _itemType;
        private readonly string _faction;

        public BuyItemCurrencyMoveReason(BlueprintId itemId, string itemType, string faction)
        {
            _itemId = itemId;
            _itemType = itemType;
            _faction = faction;
        }

        /// <summary>
        /// Overwrites these four keys in the caller's bundle. The item type becomes the
        /// sub-category.
        /// </summary>
        public void FillAnalyticsEventAttrs(Bundle eventAttr)
        {
            eventAttr[CurrencyMoveReason.Keys.ItemId] = _itemId.Value;
            eventAttr[CurrencyMoveReason.Keys.Category] = CurrencyMoveReason.Category.Buy;
            eventAttr[CurrencyMoveReason.Keys.SubCategory] = _itemType;
            eventAttr[CurrencyMoveReason.Keys.Faction] = _faction;
        }
    }
}
