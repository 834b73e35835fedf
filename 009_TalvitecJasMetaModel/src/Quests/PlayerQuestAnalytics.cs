/*
 * Sends one "quest" analytics event whose attributes hold the lowercased quest type and the quest
 * id, plus whatever the reason object adds.
 */
using Talvitec.Jas.Meta.Model.Analytics;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Quests {
    public static class PlayerQuestAnalytics {
        static readonly BundleKey AnalyticsSubTypeKey = "sub_type";
        static readonly BundleKey AnalyticsQuestIdKey = "quest_id";

        public static void TrackQuest(this IMetaAnalytics analytics, string questId, QuestType questType, IQuestAnalyticsReason reason) {
            Bundle eventAttr = new Bundle();
            eventAttr[AnalyticsSubTypeKey] = questType.ToString().ToLower();
            eventAttr[AnalyticsQuestIdKey] = questId;
            // The reason fills its attributes last, so any key it shares with the two above would
            // replace them.
            reason.FillAnalyticsEventAttrs(eventAttr);

            analytics.Track("quest", eventAttr);
        }
    }
}
