/*
 * Builds the reason objects that explain each wallet change to analytics. Each factory picks a
 * reason class and derives its attributes from blueprints, items or plain strings. The wallet
 * later asks the reason to fill its event bundle. Several factories reuse the generic reason with
 * fixed ids or categories. The shared key and category constants keep every reason type writing
 * the same attribute names.
 */
using System.Linq;
using Talvitec.Jas.Meta.Model.Characters;
using Character = Talvitec.Jas.Meta.Model.Characters.Character;
using Talvitec.Jas.Meta.Model.Quests;
using Talvitec.Jas.Meta.Model.Shops.LootBox;
using Talvitec.Jas.Meta.Model.Weapons;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Wallets
{
    public static class CurrencyMoveReason
    {
        /// <summary>
        /// Shared reason for moves that need no attributes beyond the amount.
        /// </summary>
        public static readonly ICurrencyMoveReason Null = new NullCurrencyMoveReason();

        /// <summary>
        /// The id is the fixed string "loot_box_shop", and the rarity's enum name becomes the
        /// category. No sub-category is set.
        /// </summary>
        public static ICurrencyMoveReason BuyLootBoxInShop(Rarity rarity) =>
            Generic(
                "loot_box_shop",
                rarity.ToString(),
                Maybe<string>.None
            );

        public static ICurrencyMoveReason BuyUpgradeToken(Currency upgradeToken, string source) =>
            new BuyUpgradeTokenCurrencyMoveReason(upgradeToken, source);

        public static ICurrencyMoveReason BuyItem(Blueprint itemBlueprint) =>
            new BuyItemCurrencyMoveReason(itemBlueprint.Id, GetItemType(itemBlueprint), GetFaction(itemBlueprint));

        /// <summary>
        /// Here the caller's id fills item_id, "unlock" is the category, and the given category
        /// string goes into the sub-category slot.
        /// </summary>
        public static ICurrencyMoveReason Unlock(string id, string category) =>
            Generic(
                id,
                "unlock",
                Maybe.Some(category)
            );

        public static ICurrencyMoveReason Quest(string questId, QuestType questType) =>
            new QuestCompletedCurrencyMoveReason(questId, questType);

        /// <summary>
        /// For currency packs and IAP, the pack or product id becomes the category under a fixed
        /// item id.
        /// </summary>
        public static ICurrencyMoveReason CurrencyPack(string packId) =>
            Generic("currency_pack", packId, Maybe<string>.None);

        public static ICurrencyMoveReason Iap(string productId) =>
            Generic("iap", productId, Maybe<string>.None);

        public static ICurrencyMoveReason Generic(string id, string category, Maybe<string> subCategory) =>
            new GenericCurrencyMoveReason(id, category, subCategory);

        /// <summary>
        /// Resolves the item's blueprint with Get, so the item is expected to have one. Type and
        /// faction are derived the same way as for purchases.
        /// </summary>
        public static ICurrencyMoveReason UpgradeItem(Item item, int newLevel, Maybe<int> perkBranch, Maybe<int> perkLevel)
        {
            var blueprint = item.Blueprint.Get();
            return new UpgradeItemCurrencyMoveReason(blueprint.Id, GetItemType(blueprint), GetFaction(blueprint), newLevel, perkBranch, perkLevel);
        }

        /// <summary>
        /// The weapon tag is checked first, so a blueprint tagged as both weapon and character is
        /// reported as a weapon. Blueprints with neither tag give "unknown".
        /// </summary>
        private static string GetItemType(Blueprint blueprint)
        {
            if (blueprint.Tags.Contains(Weapon.Tag)) return Weapon.Tag.Value;
            if (blueprint.Tags.Contains(Character.Tag)) return Character.Tag.Value;

            return "unknown";
        }

        /// <summary>
        /// Returns the tag of the first faction in Faction.All order that the blueprint carries, or
        /// "unknown" if it carries none.
        /// </summary>
        private static string GetFaction(Blueprint blueprint)
        {
            foreach (var faction in Faction.All)
            {
                if (!blueprint.Tags.Contains(faction.Tag)) continue;

                return faction.Tag.Value;
            }

            return "unknown";
        }

        public static class Category
        {
            public static readonly BundleValue Buy = "buy";
        }

        /// <summary>
        /// Attribute keys shared by every reason type, so events from different reasons line up in
        /// analytics.
        /// </summary>
        public static class Keys
        {
            public static readonly BundleKey ItemId = "item_id";
            public static readonly BundleKey Category = "category";
            public static readonly BundleKey SubCategory = "sub_category";
            public static readonly BundleKey Faction = "faction";
        }
    }

    /// <summary>
    /// Reason that writes item_id and category as given, plus a sub-category when one is supplied.
    /// </summary>
    public class GenericCurrencyMoveReason : ICurrencyMoveReason
    {
        private readonly string _id;
        private readonly string _category;
        private readonly Maybe<string> _subCategory;

        public GenericCurrencyMoveReason(string id, string category, Maybe<string> subCategory)
        {
            _id = id;
            _category = category;
            _subCategory = subCategory;
        }

        /// <summary>
        /// The sub-category is written only when there is one.
        /// </summary>
        public void FillAnalyticsEventAttrs(Bundle eventAttr)
        {
            eventAttr[CurrencyMoveReason.Keys.ItemId] = _id;
            eventAttr[CurrencyMoveReason.Keys.Category] = _category;
            if (_subCategory.TryGet(out var subCategory))
            {
                eventAttr[CurrencyMoveReason.Keys.SubCategory] = subCategory;
            }
        }
    }
}
