/*
 * The behavior of a quest group. It is updated with the current time, script engine, lifecycle
 * context, session data and analytics. It reports its next generation time and its quest type. It
 * can re-roll a single player quest using the same engine, context and analytics.
 */
using Talvitec.Jas.Meta.Model.Analytics;
using Talvitec.Jas.Meta.Model.Quests.Script;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Flow;
using System;

namespace Talvitec.Jas.Meta.Model.Quests.Behavior
{
    public interface IGroupBehavior
    {
        void Update(
            DateTime now,
            IScriptEngine scriptEngine,
            IQuestLifecycleContext lifecycleContext,
            PlayerSessionData sessionData,
            IMetaAnalytics analytics);

        /// <summary>
        /// An empty Maybe means no next generation time exists for the given moment.
        /// </summary>
        Maybe<DateTime> NextGeneration(DateTime now);

        bool ReturnClaimedQuestToPool { get; }

        QuestType QuestType { get; }

        Maybe<ReRollsUsage> ReRollsUsage { get; }

        void ReRoll(
            PlayerQuest quest,
            IScriptEngine scriptEngine,
            IQuestLifecycleContext lifecycleContext,
            IMetaAnalytics analytics);
    }
}
