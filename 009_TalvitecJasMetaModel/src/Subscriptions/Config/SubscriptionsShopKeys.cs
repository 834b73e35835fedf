/*
 * Keys for the subscriptions shop blueprint. Raw keys name the fields that the parser reads from
 * raw config. Internal keys reuse those same names and add only the entries list key, so renaming
 * a Raw key also changes the internal format.
 */
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Subscriptions.Config
{
    public static class SubscriptionsShopKeys
    {
        /// <summary>
        /// The parser looks this blueprint up by id, not by tag.
        /// </summary>
        public static readonly BlueprintId BlueprintId = BlueprintId.ValueOf("subscriptions_shop");

        public static class Raw
        {
            public static readonly BundleKey MaxDuration = (BundleKey)"maxDuration";
            public static readonly BundleKey SubscriptionId = (BundleKey)"subscriptionId";
            public static readonly BundleKey Duration = (BundleKey)"duration";
            public static readonly BundleKey Sku = (BundleKey)"sku";
            public static readonly BundleKey IsOffer = (BundleKey)"offer";
            public static readonly BundleKey Value = (BundleKey)"value";
        }

        /// <summary>
        /// Every internal field except EntriesList aliases its Raw key.
        /// </summary>
        public static class Internal
        {
            public static readonly BundleKey MaxDuration = Raw.MaxDuration;
            /// <summary>
            /// Names the list that holds the shop entries in the internal blueprint.
            /// </summary>
            public static readonly BundleKey EntriesList = (BundleKey)"entries";

            public static class Entry
            {
                public static readonly BundleKey SubscriptionId = Raw.SubscriptionId;
                public static readonly BundleKey Duration = Raw.Duration;
                public static readonly BundleKey Sku = Raw.Sku;
                public static readonly BundleKey IsOffer = Raw.IsOffer;
                public static readonly BundleKey Value = Raw.Value;
            }
        }
    }
}
