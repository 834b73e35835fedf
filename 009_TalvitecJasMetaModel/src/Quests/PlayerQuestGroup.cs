/*
 * Wraps a group description and hands its lifecycle work to a behavior object, chosen once in the
 * constructor by whether the group has a schedule. Generation, next generation time, quest type,
 * re-roll usage and re-rolls all go through that behavior, which shares the group's backing
 * bundle. The group's quests are not stored here: they are filtered on demand from the shared
 * collection by the group id that PlayerQuest keeps while granted. Claiming looks a quest up by id
 * and lets the behavior decide whether claimed quests go back to the pool.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talvitec.Jas.Meta.Model.Analytics;
using Talvitec.Jas.Meta.Model.Quests.Behavior;
using Talvitec.Jas.Meta.Model.Quests.Script;
using Talvitec.Jas.Meta.Model.Rewards;
using Talvitec.Jas.Meta.Model.Utils;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Flow;

namespace Talvitec.Jas.Meta.Model.Quests {
    public class PlayerQuestGroup {
        public readonly QuestGroupDescription Description;

        readonly QuestsCollection _questsCollection;
        readonly IGroupBehavior _behavior;

        public PlayerQuestGroup(QuestGroupDescription description, QuestsCollection questsCollection, LazyBundle backedBundle) {
            Description = description;
            _questsCollection = questsCollection;
            // A group with a schedule generates on its clock; one without grants on triggers.
            _behavior = description.Schedule.TryGet(out var schedule)
                ? new ScheduledBehavior(description, questsCollection, schedule, backedBundle)
                : new TriggeredBehavior(description, questsCollection, backedBundle);
        }

        /// <summary>
        /// Rescans the collection on each access and returns a new list; Free quests have no group
        /// id, so they never appear here.
        /// </summary>
        public IReadOnlyList<PlayerQuest> Quests {
            get { return _questsCollection.InGroup(Description.Id).ToList(); }
        }

        public Maybe<DateTime> GetNextGenerationTime(DateTime now) {
            return _behavior.NextGeneration(now);
        }

        public QuestType QuestType {
            get { return _behavior.QuestType; }
        }

        public Maybe<ReRollsUsage> ReRollsUsage {
            get { return _behavior.ReRollsUsage; }
        }

        public void TryGenerate(DateTime now, IScriptEngine scriptEngine, IQuestLifecycleContext lifecycleContext, PlayerSessionData sessionData, IMetaAnalytics analytics) {
            _behavior.Update(now, scriptEngine, lifecycleContext, sessionData, analytics);
        }

        /// <summary>
        /// WithId searches every quest, not only this group's, and throws when the id is unknown.
        /// </summary>
        public void ClaimRewards(string questId, IRewardsGranter rewardsGranter, IMetaAnalytics analytics) {
            PlayerQuest quest = _questsCollection.WithId(questId);
            quest.ClaimRewards(rewardsGranter, _behavior.ReturnClaimedQuestToPool, QuestType, analytics);
        }

        internal void ReRoll(PlayerQuest quest, IScriptEngine scriptEngine, IQuestLifecycleContext lifecycleContext, IMetaAnalytics analytics) {
            _behavior.ReRoll(quest, scriptEngine, lifecycleContext, analytics);
        }
    }
}
