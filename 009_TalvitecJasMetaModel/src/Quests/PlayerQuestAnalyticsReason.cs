/*
 * Defines the reason objects that add their own attributes to quest analytics events. Receive,
 * Complete and Claim are shared instances that each write a fixed "action" value. A re-roll reason
 * is built per call because it also carries the id of the replaced quest, next to the action
 * "reroll".
 */
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Quests {
    public static class QuestAnalyticsReason {
        public static readonly IQuestAnalyticsReason Receive = new QuestGenericAnalyticsReason("receive");
        public static readonly IQuestAnalyticsReason Complete = new QuestGenericAnalyticsReason("complete");
        public static readonly IQuestAnalyticsReason Claim = new QuestGenericAnalyticsReason("claim");

        /// <summary>
        /// Builds a new object on each call, since each one holds a different replaced quest id.
        /// </summary>
        public static IQuestAnalyticsReason ReRoll(string questId) {
            return new QuestReRollAnalyticsReason(questId);
        }
    }

    public class QuestGenericAnalyticsReason : IQuestAnalyticsReason {
        static readonly BundleKey AnalyticsActionKey = "action";

        readonly BundleValue _action;

        /// <summary>
        /// Takes a BundleValue, so the shared instances above pass string literals that convert to
        /// it.
        /// </summary>
        public QuestGenericAnalyticsReason(BundleValue action) {
            _action = action;
        }

        public void FillAnalyticsEventAttrs(Bundle eventAttr) {
            eventAttr[AnalyticsActionKey] = _action;
        }
    }

    public class QuestReRollAnalyticsReason : IQuestAnalyticsReason {
        static readonly BundleKey AnalyticsActionKey = "action";
        static readonly BundleKey AnalyticsReplacedQuestIdKey = "replaced_quest_id";
        static readonly BundleValue AnalyticsActionReRoll = "reroll";

        readonly string _replacedQuestId;

        public QuestReRollAnalyticsReason(string replacedQuestId) {
            _replacedQuestId = replacedQuestId;
        }

        /// <summary>
        /// Writes two attributes, unlike the generic reason, which writes only the action.
        /// </summary>
        public void FillAnalyticsEventAttrs(Bundle eventAttr) {
            eventAttr[AnalyticsActionKey] = AnalyticsActionReRoll;
            eventAttr[AnalyticsReplacedQuestIdKey] = _replacedQuestId;
        }
    }
}
