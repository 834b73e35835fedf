using System;
using System.Linq;
using Talvitec.Jas.Meta.Model.Analytics;
using Talvitec.Jas.Meta.Model.Quests.Script;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Flow;

namespace Talvitec.Jas.Meta.Model.Quests.Behavior
{
	public partial class ScheduledBehavior
	{
		/// <summary>
		/// Only groups with MaxReRolls report a usage; the used count resets at each generation.
		/// </summary>
		public override Maybe<ReRollsUsage> ReRollsUsage =>
			GroupDescription.MaxReRolls.Map(max => new ReRollsUsage(GetUsedReRollsCount(), max));

		/// <summary>
		/// Returns a quest of this group to the pool and grants another free quest of the same bag
		/// in its place. A quest re-rolled away is not granted again until the next generation.
		/// </summary>
		public override void ReRoll(PlayerQuest quest, IScriptEngine scriptEngine, IQuestLifecycleContext lifecycleContext, IMetaAnalytics analytics)
		{
			if (!ReRollsUsage.TryGet(out var usage))
			{
				throw new InvalidOperationException($"Quests re-roll is not allowed in group {GroupDescription.Id}");
			}
			if (usage.Remains() <= 0)
			{
				throw new InvalidOperationException($"No re-rolls left in group {GroupDescription.Id}");
			}
			if (quest.GroupId != GroupDescription.Id || !quest.BagTag.TryGet(out var bagTag))
			{
				throw new InvalidOperationException($"Quest {quest.Id} is not in group {GroupDescription.Id}");
			}

			ReturnToPool(quest);
			AddReRolledQuest(quest.Id);

			var reRolled = GetReRolledQuests();
			var candidates = QuestsCollection.WithTag(bagTag)
				.Where(candidate => !reRolled.Contains(candidate.Id))
				.OrderByDescending(WeightOrder);
			foreach (var candidate in candidates)
			{
				if (TryGrantQuestToPlayer(candidate, bagTag, scriptEngine, lifecycleContext, analytics, QuestAnalyticsReason.ReRoll(quest.Id)))
				{
					return;
				}
			}
		}
	}
}
