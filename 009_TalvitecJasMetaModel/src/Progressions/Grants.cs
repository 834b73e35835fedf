/*
 * Reasons for a faction experience grant. FactionProgression passes each one a fresh Bundle, and
 * it writes its own attributes there before the experience event adds value, faction and
 * raised_exp. Any of those three keys set by a reason would be overwritten. Most reasons are
 * single shared instances with private constructors. The quest reason is created per grant and
 * carries the quest id and type.
 */
using Talvitec.Jas.Meta.Model.Analytics;
using Talvitec.Jas.Meta.Model.Quests;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Progressions
{
    public sealed class FactionTutorialGrantExpReason : IFactionGrantExpReason
    {
        private static readonly BundleKey SourceKey = "source";

        private FactionTutorialGrantExpReason()
        {
        }

        public void FillAnalyticsEventAttrs(Bundle eventAttr)
        {
            eventAttr[SourceKey] = "tutorial";
        }

        /// <summary>
        /// A public static field that isn't readonly, so the shared instance can be replaced at
        /// runtime.
        /// </summary>
        public static IFactionGrantExpReason Instance = new FactionTutorialGrantExpReason();
    }

    public class FactionQuestGrantExpReason : IFactionGrantExpReason
    {
        private static readonly BundleKey SourceKey = "source";
        private static readonly BundleKey QuestIdKey = "quest_id";
        private static readonly BundleKey QuestTypeKey = "sub_type";
        private static readonly BundleValue QuestSource = "quest";
        private readonly string _questId;
        private readonly QuestType _questType;

        public FactionQuestGrantExpReason(string questId, QuestType questType)
        {
            _questId = questId;
            _questType = questType;
        }

        public void FillAnalyticsEventAttrs(Bundle eventAttr)
        {
            eventAttr[SourceKey] = QuestSource;
            eventAttr[QuestIdKey] = _questId;
            // The enum name is lowercased for the sub_type attribute.
            eventAttr[QuestTypeKey] = _questType.ToString().ToLower();
        }
    }

    public class FactionGameGrantExpReason : IFactionGrantExpReason
    {
        public static readonly FactionGameGrantExpReason Instance = new FactionGameGrantExpReason();
        private static readonly BundleKey SourceKey = "source";
        private static readonly BundleValue GameSource = "game";

        private FactionGameGrantExpReason()
        {
        }

        public void FillAnalyticsEventAttrs(Bundle eventAttr)
        {
            eventAttr[SourceKey] = GameSource;
        }
    }

    public class FactionCheatGrantExpReason : IFactionGrantExpReason
    {
        private static readonly BundleKey SourceKey = "source";

        private FactionCheatGrantExpReason()
        {
        }

        public void FillAnalyticsEventAttrs(Bundle eventAttr)
        {
            eventAttr[SourceKey] = "cheat";
        }

        public static IFactionGrantExpReason Instance = new FactionCheatGrantExpReason();
    }

    public class FactionBalanceGrantExpReason : IFactionGrantExpReason
    {
        private static readonly BundleKey SourceKey = "source";
        private static readonly BundleValue BalanceSource = "rebalance";

        private FactionBalanceGrantExpReason()
        {
        }

        public void FillAnalyticsEventAttrs(Bundle eventAttr)
        {
            eventAttr[SourceKey] = BalanceSource;
        }

        public static IFactionGrantExpReason Instance = new FactionBalanceGrantExpReason();
    }

    /// <summary>
    /// Adds no attributes, so the event carries only the fields that FactionProgression sets.
    /// </summary>
    public class FactionVoidGrantExpReason : IFactionGrantExpReason
    {
        private FactionVoidGrantExpReason()
        {
        }

        public void FillAnalyticsEventAttrs(Bundle eventAttr)
        {
        }

        public static IFactionGrantExpReason Instance = new FactionVoidGrantExpReason();
    }
}
