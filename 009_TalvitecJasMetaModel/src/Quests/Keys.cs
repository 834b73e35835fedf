using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Quests
{
    /// <summary>
    /// These are the key names of the per-player bundles for quest groups and single quests. The
    /// string values are the stored names, so changing one changes what is read from saved data.
    /// </summary>
    public static class Keys
    {
        public static class Player
        {
            public static class Group
            {
                /// <summary>
                /// string (iso 8601)
                /// </summary>
                public static readonly BundleKey LastGenerationAt = "generated_at";

                public static readonly BundleKey ReRolledQuests = "re_rolled_quests";
            }

            /// <summary>
            /// State holds an int. If it is read as a QuestState, the implicit values run from Free
            /// = 0 to Collected = 4, so reordering that enum changes what stored values mean.
            /// </summary>
            public static class Quest
            {
                /// <summary>
                /// int
                /// </summary>
                public static readonly BundleKey State = "state";

                /// <summary>
                /// string
                /// </summary>
                public static readonly BundleKey GroupId = "group_id";

                /// <summary>
                /// string
                /// All collectable quests could be taken from the bag by tag
                /// Perpetual quest has a bag unique tag. Daily and weekly quests use one tag per group
                /// </summary>
                public static readonly BundleKey BagTag = "bag_tag";

                /// <summary>
                /// int
                /// </summary>
                public static readonly BundleKey GrantsCount = "grants_count";

                /// <summary>
                /// int
                /// </summary>
                public static readonly BundleKey CurrentCounterValue = "counter";

                /// <summary>
                /// int
                /// </summary>
                public static readonly BundleKey CompletesCount = "completes_count";
            }
        }
    }
}
