/*
 * Holds a player's quests and quest groups and routes per-quest commands to the group that owns
 * the quest. From builds one PlayerQuest per configured quest and one PlayerQuestGroup per
 * configured group, each backed by a LazyBundle over the player's items under its description id.
 * All groups share one QuestsCollection, which holds a UniquenessLock filled from the initial
 * quest states. UpdateStates advances progress, activation and generation in a fixed order.
 * ClaimRewards, CompleteQuest and ReRoll first resolve the quest's owning group and throw if it
 * cannot be found. A companion class stores quest triggers in session data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Talvitec.Jas.Meta.Model.Analytics;
using Talvitec.Jas.Meta.Model.Quests.Counter;
using Talvitec.Jas.Meta.Model.Quests.Script;
using Talvitec.Jas.Meta.Model.Rewards;
using Talvitec.Jas.Meta.Model.Utils;
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Quests
{
    public class QuestsManager
    {
        public readonly IReadOnlyList<PlayerQuestGroup> Groups;

        public readonly QuestsCollection Quests;

        private readonly IMetaAnalytics _analytics;
        
        public QuestsManager(IReadOnlyList<PlayerQuestGroup> groups, QuestsCollection quests, IMetaAnalytics analytics)
        {
            Groups = groups;
            Quests = quests;
            _analytics = analytics;
        }
        
        [PublicAPI]
        public static QuestsManager From(Talvitec.Meta.Engine.Core.Engine.Model.Player player, QuestsConfig config, IMetaAnalytics analytics)
        {
            // The lock is filled as quests are created, so its counts reflect each quest's state
            // at load time, before any generation runs.
            var uniquenessLock = new UniquenessLock();
            var quests = new List<PlayerQuest>(config.Quests.Count);
            for (var i = 0; i < config.Quests.Count; ++i)
            {
                var desc = config.Quests[i];
                var lazyBundle = new LazyBundle(player.Items, ItemId.ValueOf(desc.Id));
                var quest = new PlayerQuest(desc, lazyBundle);
                quests.Add(quest);
                
                uniquenessLock.Inc(quest);
            }
            // Groups are built after the collection so that each one receives the same shared
            // collection instance.
            var collection = new QuestsCollection(uniquenessLock, quests);
            
            var groups = new List<PlayerQuestGroup>(config.Groups.Count);
            for (var i = 0; i < config.Groups.Count; ++i)
            {
                var desc = config.Groups[i];
                var lazyBundle = new LazyBundle(player.Items, ItemId.ValueOf(desc.Id));
                var group = new PlayerQuestGroup(desc, collection, lazyBundle);
                groups.Add(group);
            }
            
            return new QuestsManager(groups, collection, analytics);
        }
        
        public void UpdateStates(DateTime now,
            IScriptEngine scriptEngine,
            IQuestLifecycleContext lifecycleContext,
            IQuestCounterContext counterContext,
            PlayerSessionData sessionData)
        {
            for (var index = 0; index < Groups.Count; ++index)
            {
                var group = Groups[index];
                // ToList fixes the group's quest list once, so both passes below run over the same
                // quests.
                var quests = Quests.InGroup(group.Description.Id).ToList();
                foreach (var quest in quests)
                {
                    quest.UpdateProgress(scriptEngine, counterContext, sessionData, group.QuestType, _analytics);
                }
                // Activation is tried only after every quest in the group has had its progress
                // updated.
                foreach (var quest in quests)
                {
                    quest.TryActivate(scriptEngine, lifecycleContext);
                }
            }
            // Generation runs in a separate pass, after all groups have updated and activated
            // their quests.
            for (var index = 0; index < Groups.Count; ++index)
            {
                Groups[index].TryGenerate(now, scriptEngine, lifecycleContext, sessionData, _analytics);
            }
        }

        [PublicAPI]
        public void ClaimRewards(string questId, bool hasSubscription, Func<PlayerQuest, PlayerQuestGroup, IRewardsGranter> rewardsGranter)
        {
            var quest = Quests.WithId(questId);
#pragma warning disable 612
            // A quest with no group id has not been granted to the player, so there is nothing to
            // claim.
            if (!quest.GroupId.TryGet(out var groupId))
#pragma warning restore 612
            {
                throw new InvalidOperationException($"Quest {questId} is not granted");
            }
            // SingleOrDefault returns null when no group has this id, and throws if more than one
            // does.
            PlayerQuestGroup group = Groups.SingleOrDefault(g => g.Description.Id == groupId);
            if (group == null)
            {
                throw new InvalidOperationException($"Quest {questId} is belongs to not existed group {groupId}");
            }
            if (quest.Description.SubscriptionRequired && !hasSubscription)
            {
                throw new InvalidOperationException("No subscription");
            }

            // The granter factory is called only after all checks pass, and it receives the
            // resolved quest and group.
            group.ClaimRewards(questId, rewardsGranter(quest, group), _analytics);
        }
        
        [PublicAPI]
        public void CompleteQuest(string questId, PlayerSessionData sessionData)
        {
            var quest = Quests.WithId(questId);
#pragma warning disable 612
            if (!quest.GroupId.TryGet(out var groupId))
#pragma warning restore 612
            {
                throw new InvalidOperationException($"Quest {questId} is not granted");
            }
            // This uses the same owning-group lookup as ClaimRewards, but completion has no
            // subscription check.
            PlayerQuestGroup group = Groups.SingleOrDefault(g => g.Description.Id == groupId);
            if (group == null)
            {
                throw new InvalidOperationException($"Quest {questId} is belongs to not existed group {groupId}");
            }

            quest.Complete(sessionData, group.QuestType, _analytics);
        }

        [PublicAPI]
        public void ReRoll(string questId, IScriptEngine scriptEngine, IQuestLifecycleContext lifecycleContext)
        {
            var quest = Quests.WithId(questId);
#pragma warning disable 612
            if (!quest.GroupId.TryGet(out var groupId))
#pragma warning restore 612
            {
                throw new InvalidOperationException($"Quest {questId} is not granted");
            }
            PlayerQuestGroup group = Groups.SingleOrDefault(g => g.Description.Id == groupId);
            if (group == null)
            {
                throw new InvalidOperationException($"Quest {questId} is belongs to not existed group {groupId}");
            }
            
            // Re-rolling is handed to the owning group, together with the script engine and
            // lifecycle context.
            group.ReRoll(quest, scriptEngine, lifecycleContext, _analytics);
        }

        /// <summary>
        /// Grant quest with <see cref="PlayerQuestState.Active"/> state.
        /// This is editor trick to make player view finished quests.
        /// </summary>
        [PublicAPI]
        public void GrantQuest(string questId)
        {
            PlayerQuest quest = Quests.WithId(questId);
            PlayerQuestGroup suitableGroup = null;
            QuestGroupDescription.BagDescription suitableBag = null;
            // The inner break stops at the first matching bag within a group, but the outer loop
            // keeps going, so a later group with a matching bag replaces an earlier match.
            foreach (PlayerQuestGroup group in Groups)
            {
                foreach (var bag in group.Description.Bags)
                {
                    if (quest.Description.Tags.Contains(bag.AssociatedQuestsTag))
                    {
                        suitableGroup = group;
                        suitableBag = bag;
                        break;
                    }
                }
            }
            if (suitableGroup == null || suitableBag == null)
            {
                throw new InvalidOperationException("Not found suitable quests group");
            }

            // The quest is granted directly in the active state, using the chosen group's id and
            // quest type and the matching bag's tag.
            quest.GrantToPlayer(suitableGroup.Description.Id, suitableGroup.QuestType, suitableBag.AssociatedQuestsTag,
                grantInActiveState: true, _analytics, QuestAnalyticsReason.Receive);
        }

        [PublicAPI]
        public PlayerQuest GetQuest(string questId)
        {
            return Quests.WithId(questId);
        }
    }

    /// <summary>
    /// Keeps quest triggers in one session data slot. The slot holds a single QuestTrigger until a
    /// second distinct trigger arrives, and a set of triggers after that.
    /// </summary>
    public static class QuestsPlayerContextDataCompanion
    {
        private const string TriggerKey = "quest_trigger";
        
        /// <remarks>
        /// Data make new states for tags and quests.
        /// Not recommended to use it for other purposes because changing it may confuse other contexts.
        /// </remarks>
        public static void SetQuestTrigger(this PlayerSessionData data, QuestTrigger trigger)
        {
            if (data.TryGet(TriggerKey, out var previous))
            {
                // Setting the same trigger again leaves the single value in place, while a
                // different one replaces it with a HashSet of both: A then B stores {A, B}, and a
                // later C is added to that set.
                if (previous is QuestTrigger previousTrigger)
                {
                    if (previousTrigger != trigger)
                    {
                        data[TriggerKey] = new HashSet<QuestTrigger>
                        {
                            previousTrigger,
                            trigger
                        };
                    }
                }
                else if (previous is ISet<QuestTrigger> set)
                {
                    set.Add(trigger);
                }
                else
                {
                    // Any other value under the key is rejected rather than overwritten.
                    throw UnexpectedTypeUnderTriggerKey(previous.GetType());
                }
            }
            else
            {
                data[TriggerKey] = trigger;
            }
        }
        
        public static bool HasQuestTrigger(this PlayerSessionData data, QuestTrigger trigger)
        {
            if (!data.TryGet(TriggerKey, out var previous))
            {
                return false;
            }
            // The checks mirror the two shapes SetQuestTrigger can store, a lone trigger or a set.
            if (previous is QuestTrigger previousTrigger)
            {
                return previousTrigger == trigger;
            }
            if (previous is ISet<QuestTrigger> set)
            {
                return set.Contains(trigger);
            }
            throw UnexpectedTypeUnderTriggerKey(previous.GetType());
        }

        private static Exception UnexpectedTypeUnderTriggerKey(Type type)
        {
            return new InvalidOperationException("Unexpected type in session data under 'quest_trigger' key: " + type.Name);
        }
    }
}
