/*
 * Bundle keys for subscription config in two shapes. Raw names the tag and per-blueprint fields of
 * source subscription blueprints. Internal names one blueprint that holds an entries list. Its
 * entries reuse the Raw tier, gold and silver keys, and each carries a bonuses list of type and
 * value pairs.
 */
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Subscriptions.Config
{
    public static class SubscriptionsCollectionKeys
    {
        public static class Raw
        {
            public static readonly Tag BlueprintTag = Tag.ValueOf("subscription");

            /// <summary>
            /// nameof plus lowercasing makes this key "tier"; Entry.Id likewise becomes "id".
            /// </summary>
            public static readonly BundleKey Tier = nameof(Tier).ToLowerInvariant();

            public static readonly BundleKey AdditionalGold = "additionalGold";

            public static readonly BundleKey AdditionalSilver = "additionalSilver";

            public static readonly BundleKey BonusType = "bonusType";

            public static readonly BundleKey BonusValue = "bonusValue";
        }

        public static class Internal
        {
            public static readonly BlueprintId BlueprintId = BlueprintId.ValueOf("subscriptions");

            public static readonly BundleKey EntriesList = "entries";

            public static class Entry
            {
                public static readonly BundleKey Id = nameof(Id).ToLowerInvariant();

                /// <summary>
                /// Shared with Raw, so changing a Raw key also changes the matching Internal entry
                /// key.
                /// </summary>
                public static readonly BundleKey Tier = Raw.Tier;

                public static readonly BundleKey AdditionalGold = Raw.AdditionalGold;

                public static readonly BundleKey AdditionalSilver = Raw.AdditionalSilver;

                public static readonly BundleKey BonusesList = "bonuses";

                public static class Bonus
                {
                    /// <summary>
                    /// Internal bonus keys are "type" and "value", unlike the Raw "bonusType" and
                    /// "bonusValue".
                    /// </summary>
                    public static readonly BundleKey Type = "type";

                    public static readonly BundleKey Value = "value";
                }
            }
        }
    }
}
