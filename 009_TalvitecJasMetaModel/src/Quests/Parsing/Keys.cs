/*
 * Holds the tags and bundle keys shared by the quest parsers. Raw keys are the paths read from
 * authored blueprints, such as the "bag/capacity" and "bag/quests" entries in each DataList bundle
 * of a group. Intermediate keys are the names written into the rebuilt blueprints. Most
 * intermediate quest keys reuse the raw strings, but group bags, the schedule and the uniqueness
 * group are renamed, and the three raw localisation arguments map to a single "loc/args" key.
 */
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Quests.Parsing
{
    internal static class Keys
    {
        // quest description tags
        internal static readonly Tag GroupDescriptionTag = Tag.ValueOf("quest_group");
        internal static readonly Tag QuestDescriptionTag = Tag.ValueOf("quest");

        internal static class Raw
        {
            internal static class Group
            {
                // group schedule
                internal static readonly BundleKey SchedulePeriod = "schedule/period";
                internal static readonly BundleKey ReRolls = "rerolls"; // reroll count (default is 0)

                // group bag properties
                internal static readonly BundleKey BagCapacity = "bag/capacity";
                /// <summary>
                /// The value is turned into a Tag that links the bag to its quests; two bags with
                /// the same value make the group invalid.
                /// </summary>
                internal static readonly BundleKey BagQuestsTag = "bag/quests"; // quest tag ref
            }

            internal static class Quest
            {
                internal static readonly BundleKey Weight = "weight";

                // grant properties
                internal static readonly BundleKey GrantsLimit = "grant/limit";
                internal static readonly BundleKey GrantTrigger = "grant/trigger";
                internal static readonly BundleKey GrantCondition = "grant/condition";
                internal static readonly BundleKey ActivateCondition = "activate/condition";
                internal static readonly BundleKey IsUnlimited = "unlimited";
                
                internal static readonly BundleKey CounterAccumulateType = "counter/type";
                
                // counter properties, see IQuestCounterContext methods
                internal static readonly BundleKey CounterSource = "counter/source";
                internal static readonly BundleKey CounterTarget = "counter/target";

                // reward properties
                internal static readonly BundleKey RewardsContainerId = "reward";
                internal static readonly BundleKey Icon = "icon";

                // filter properties
                internal static readonly BundleKey Faction = "faction";
                internal static readonly BundleKey UniquenessGroup = "uniquenessGroup";

                // quest progress notifications for player
                internal static readonly BundleKey Subscription = "subscription";
                internal static readonly BundleKey LocKey = "loc/key";
                /// <summary>
                /// Raw blueprints carry up to three separate localisation arguments; the
                /// intermediate form joins them under LocArgs.
                /// </summary>
                internal static readonly BundleKey LocArg1 = "loc/arg1";
                internal static readonly BundleKey LocArg2 = "loc/arg2";
                internal static readonly BundleKey LocArg3 = "loc/arg3";
            }
        }

        internal static class Intermediate
        {
            internal static class Group
            {
                /// <summary>
                /// Holds a sub-bundle keyed by list index, with one bag bundle per index.
                /// </summary>
                internal static readonly BundleKey Bags = "bags";
                /// <summary>
                /// Holds a sub-bundle whose Period entry is either a time span or the integer value
                /// of a calendar period.
                /// </summary>
                internal static readonly BundleKey Schedule = "schedule";
                /// <summary>
                /// Shares its string with the raw key, so the re-roll count is stored under the
                /// same name in both forms.
                /// </summary>
                internal static readonly BundleKey ReRolls = Raw.Group.ReRolls;

                internal static class ScheduleKeys
                {
                    internal static readonly BundleKey Period = "period";
                }

                internal static class Bag
                {
                    internal static readonly BundleKey Capacity = "capacity"; // int
                    internal static readonly BundleKey QuestsTag = "quests";
                }
            }

            internal static class Quest
            {
                internal static readonly BundleKey Weight = Raw.Quest.Weight;
                internal static readonly BundleKey GrantsLimit = Raw.Quest.GrantsLimit;
                internal static readonly BundleKey GrantTrigger = Raw.Quest.GrantTrigger;
                internal static readonly BundleKey GrantCondition = Raw.Quest.GrantCondition;
                internal static readonly BundleKey ActivateCondition = Raw.Quest.ActivateCondition;
                internal static readonly BundleKey IsUnlimited = Raw.Quest.IsUnlimited;
                internal static readonly BundleKey CounterAccumulateType = Raw.Quest.CounterAccumulateType;
                internal static readonly BundleKey CounterSource = Raw.Quest.CounterSource;
                internal static readonly BundleKey CounterTarget = Raw.Quest.CounterTarget;
                internal static readonly BundleKey RewardsContainerId = Raw.Quest.RewardsContainerId;
                internal static readonly BundleKey Icon = Raw.Quest.Icon;
                internal static readonly BundleKey Faction = Raw.Quest.Faction;
                internal static readonly BundleKey LocKey = Raw.Quest.LocKey;
                /// <summary>
                /// Renamed from the raw "uniquenessGroup"; code reading intermediate blueprints
                /// must use this key, not the raw one.
                /// </summary>
                internal static readonly BundleKey UniquenessGroup = "uGroup";
                internal static readonly BundleKey Subscription = Raw.Quest.Subscription;
                internal static readonly BundleKey LocArgs = "loc/args";
            }
        }
    }
}
