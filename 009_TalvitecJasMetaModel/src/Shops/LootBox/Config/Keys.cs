/*
 * Names the blueprint and bundle keys of the loot box shop config in two layouts. Raw keys address
 * price and limit fields as flat slash-separated paths. Internal keys nest those fields under
 * price and limit sub-bundles, each with its own field keys.
 */
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Meta.Model.Rewards;
using Talvitec.Jas.Meta.Model.Utils;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Shops.LootBox.Config;

public static class Keys
{
    /// <summary>
    /// Also reused, through its Value, as the id of the player item that stores loot box shop
    /// state.
    /// </summary>
    public static readonly BlueprintId
        DescriptionBlueprintId = BlueprintId.ValueOf("loot_box_shop");

    public static class Raw
    {
        public static readonly BundleKey SlotId = "slotId";
        public static readonly BundleKey Rarity = "rarity";
        public static readonly BundleKey Reward = "reward";
        /// <summary>
        /// These flat paths are read by RawToModel. The Internal layout splits each one into a
        /// sub-bundle key and a field key.
        /// </summary>
        public static readonly BundleKey PriceCurrency = "price/currency";
        public static readonly BundleKey PriceAmount = "price/amount";
        public static readonly BundleKey LimitCount = "limit/count";
        public static readonly BundleKey LimitTimeFrame = "limit/timeframe";
    }

    public static class Internal
    {
        /// <summary>
        /// The scalar keys are shared with the raw layout, so these fields keep the same names in
        /// both.
        /// </summary>
        public static readonly BundleKey SlotId = Raw.SlotId;
        public static readonly BundleKey Rarity = Raw.Rarity;
        public static readonly BundleKey Reward = Raw.Reward;
        public static readonly BundleKey PriceBundle = "price";
        public static readonly BundleKey LimitBundle = "limit";

        public static class Price
        {
            public static readonly BundleKey Currency = "currency";
            public static readonly BundleKey Amount = "amount";
        }

        public static class Limit
        {
            public static readonly BundleKey Count = "count";
            public static readonly BundleKey TimeFrame = "timeframe";
        }
    }
}
