/*
 * Base for quest-group behaviors, which share a group description, the quest collection and a
 * per-group bundle holding persistent state. Subclasses decide when quests are generated and
 * whether re-rolls exist. The helpers here keep the list of re-rolled quest ids in that bundle and
 * return quests to the pool.
 */
using System;
using Talvitec.Jas.Meta.Model.Analytics;
using Talvitec.Jas.Meta.Model.Quests.Script;
using Talvitec.Jas.Meta.Model.Utils;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Quests.Behavior
{
    public abstract partial class BaseBehavior : IGroupBehavior
    {
        public readonly QuestGroupDescription GroupDescription;
        protected readonly QuestsCollection QuestsCollection;
        /// <summary>
        /// Per-group persisted storage, read and written under Keys.Player.Group keys such as the
        /// re-rolled list.
        /// </summary>
        protected readonly LazyBundle BackedBundle;

        public abstract void Update(DateTime now, IScriptEngine scriptEngine, IQuestLifecycleContext lifecycleContext, PlayerSessionData sessionData, IMetaAnalytics analytics);

        public abstract Maybe<DateTime> NextGeneration(DateTime now);

        public abstract bool ReturnClaimedQuestToPool { get; }

        public abstract QuestType QuestType { get; }

        public abstract Maybe<ReRollsUsage> ReRollsUsage { get; }

        public abstract void ReRoll(PlayerQuest quest, IScriptEngine scriptEngine, IQuestLifecycleContext lifecycleContext, IMetaAnalytics analytics);

        protected BaseBehavior(QuestGroupDescription groupDescription, QuestsCollection questsCollection,
            LazyBundle backedBundle)
        {
            GroupDescription = groupDescription;
            QuestsCollection = questsCollection;
            BackedBundle = backedBundle;
        }

        /// <summary>
        /// Both steps are needed: the quest goes back to the pool, and the uniqueness lock on its
        /// description is released so the same description can be granted again.
        /// </summary>
        protected void ReturnToPool(PlayerQuest quest)
        {
            quest.ReturnToPool();
            QuestsCollection.UniquenessLock.ExitLock(quest.Description);
        }

        /// <summary>
        /// Removing the whole entry resets the count to 0 and the list to empty, because both
        /// readers treat a missing bundle that way.
        /// </summary>
        protected void ResetReRolls()
        {
            BackedBundle.Remove(Keys.Player.Group.ReRolledQuests);
        }

        /// <summary>
        /// Counts re-rolls as the number of entries in the re-rolled list, so each AddReRolledQuest
        /// call raises it by one.
        /// </summary>
        protected int GetUsedReRollsCount()
        {
            if (!BackedBundle.TryGetAsBundle(Keys.Player.Group.ReRolledQuests, out var bundle))
            {
                return 0;
            }

            return bundle.Size;
        }
        
        /// <summary>
        /// Copies the index-keyed entries 0..Size-1 into an array, for example ["q1","q2"] after
        /// two re-rolls.
        /// </summary>
        protected string[] GetReRolledQuests()
        {
            if (!BackedBundle.TryGetAsBundle(Keys.Player.Group.ReRolledQuests, out var bundle))
            {
                return Array.Empty<string>();
            }
            
            var result = new string[bundle.Size];
            for (var i = 0; i < bundle.Size; ++i)
            {
                result[i] = bundle[i].AsString();
            }

            return result;
        }

        /// <summary>
        /// Appends by writing at index Size, creating and storing the list bundle on first use.
        /// </summary>
        protected void AddReRolledQuest(string questId)
        {
            if (!BackedBundle.TryGetAsBundle(Keys.Player.Group.ReRolledQuests, out var bundle))
            {
                bundle = new Bundle();
                BackedBundle[Keys.Player.Group.ReRolledQuests] = bundle;
            }

            bundle[bundle.Size] = questId;
        }
    }
}
