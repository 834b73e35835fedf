/*
 * Adds query helpers to QuestsManager that work on its Groups and their Quests. Quests are matched
 * on quest type, on a Maybe faction compared with ==, and on a caller-supplied state predicate.
 * GetGroupWithFaction selects the first group of a type that holds any quest of the given faction.
 * GetRerolls and GetResetDate read that group and fall back to a default when no group matches.
 */
using System;
using Talvitec.Jas.Meta.Model.Quests;
using Talvitec.Jas.Shared;
using Talvitec.Jas.Shared.Extensions.ReadOnly;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.Serialization.Json;
using Talvitec.Meta.Engine.Core.Commons;
using System.Collections.Generic;
using System.Linq;
using Faction = Talvitec.Jas.Meta.Model.Faction;


namespace Talvitec.Jas.Client.Extensions
{
    public static class QuestsManagerExtensions
    {
        private static readonly ILog Log = LogManager.CreateLog(typeof(QuestsManagerExtensions));

        /// <summary>
        /// True if at least one quest in the group has exactly this Maybe faction, so a None
        /// faction matches only quests whose faction is also None.
        /// </summary>
        private static bool HasFaction(this PlayerQuestGroup group, Maybe<Faction> faction) =>
            group.Quests.Any(quest => quest.Description.Faction == faction);

        /// <summary>
        /// Returns the first matching group in Groups order, even if later groups also match.
        /// </summary>
        private static Maybe<PlayerQuestGroup> GetGroupWithFaction(this QuestsManager manager, QuestType type, Maybe<Faction> faction) =>
            manager.Groups.FirstOrNone(group => group.QuestType == type && group.HasFaction(faction));

        public static IEnumerable<PlayerQuest> GetQuests(this QuestsManager manager, QuestType type, Maybe<Faction> faction, Predicate<QuestState> validStates) => 
            manager.GetQuests(questType => questType == type, faction, validStates);

        public static IEnumerable<PlayerQuest> GetQuests(this QuestsManager manager, Predicate<QuestType> typePredicate, Maybe<Faction> faction, Predicate<QuestState> validStates)
        {
            // Unlike GetGroupWithFaction, this searches every group whose type passes the
            // predicate and filters each quest individually.
            return manager.Groups.Where(group => typePredicate(group.QuestType))
                .SelectMany(group => group.Quests)
                .Where(quest => quest.Description.Faction == faction && validStates(quest.State));
        }
        public static int GetRerolls(this QuestsManager manager, QuestType type, Maybe<Faction> faction)
        {
            Maybe<PlayerQuestGroup> maybeGroup = manager.GetGroupWithFaction(type, faction);
            Maybe<ReRollsUsage> rerolls = maybeGroup.FlatMap(group => group.ReRollsUsage);
            // Returns 0 when no group matches or the group has no ReRollsUsage; otherwise it
            // returns the remaining count from ReRollUsageExtensions.Remains.
            return rerolls.Map(ReRollUsageExtensions.Remains).GetOrElse(0);
        }

        public static Maybe<PlayerQuestGroup> GetQuestGroup(this QuestsManager manager, PlayerQuest quest)
        {
            // Quests without a GroupId never resolve to a group.
            if (!quest.GroupId.TryGet(out string groupId))
            {
                return Maybe<PlayerQuestGroup>.None;
            }

            return manager.Groups.FirstOrNone(group => group.Description.Id == groupId);
        }
        
        public static DateTime GetResetDate(this QuestsManager manager, QuestType type, Maybe<Faction> faction, DateTime now)
        {
            // Used when no group matches or the group reports no next generation time; for
            // example, now at 10:00 gives 10:00 the next day.
            DateTime defaultResetDate = now.AddDays(1);
            DateTime groupResetDate = manager.GetGroupWithFaction(type, faction).FlatMap(group => group.GetNextGenerationTime(now)).GetOrElse(defaultResetDate);
            // A reset time equal to now is pushed one minute later, so 12:00 becomes 12:01, and
            // the error is logged.
            if (groupResetDate == now)
            {
                Log.Error($"Quests were not updated properly. Quest reset time is now. Adding small delay. QuestType: {type}. Faction: {faction}. Now: {now}");
                groupResetDate = groupResetDate.AddMinutes(1);
            }
            return groupResetDate;
        }

        
    }
}
