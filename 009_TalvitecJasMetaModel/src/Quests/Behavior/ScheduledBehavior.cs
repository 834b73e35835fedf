/*
 * Regenerates a group's quests when its schedule says a generation is due. On each generation it
 * returns the group's unfinished quests to the pool and grants new quests per bag, up to the bag's
 * capacity. Weighted random order decides which quests are picked first. It then stores the
 * generation time and clears the re-roll list, so the next schedule check and the re-roll count
 * start from that point.
 */
using System;
using System.Linq;
using Talvitec.Jas.Meta.Model.Analytics;
using Talvitec.Jas.Meta.Model.Quests.Schedule;
using Talvitec.Jas.Meta.Model.Quests.Script;
using Talvitec.Jas.Meta.Model.Utils;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Flow;

namespace Talvitec.Jas.Meta.Model.Quests.Behavior
{
	public partial class ScheduledBehavior : BaseBehavior
	{
		private static readonly Random Rnd = new Random();
		/// <summary>
		/// Random sort key U^(1/weight), sorted descending. A higher weight pushes the key toward
		/// 1: with U=0.5, weight 1 gives 0.5 and weight 4 gives about 0.84, so heavier quests tend
		/// to come first.
		/// </summary>
		private static readonly Func<PlayerQuest, double> WeightOrder = quest => Math.Pow(Rnd.NextDouble(), 1d / quest.Description.Weight);

		private readonly ISchedule _schedule;

		public ScheduledBehavior(QuestGroupDescription groupDescription, QuestsCollection questsCollection, ISchedule schedule,
			LazyBundle backedBundle) : base(groupDescription, questsCollection, backedBundle)
		{
			_schedule = schedule;
		}

		public override void Update(DateTime now, IScriptEngine scriptEngine, IQuestLifecycleContext lifecycleContext, PlayerSessionData sessionData, IMetaAnalytics analytics)
		{
			var lastGenerationAt = LastGenerationAt;
			// The schedule gets the stored last generation time, which is None before the first
			// generation.
			if (!_schedule.IsGenerationTime(now, lastGenerationAt))
			{
				return;
			}

			for (var i = 0; i < GroupDescription.Bags.Count; ++i)
			{
				var bag = GroupDescription.Bags[i];
				var capacity = bag.Capacity;
				var quests = QuestsCollection.WithTag(bag.AssociatedQuestsTag).OrderByDescending(WeightOrder);
				
				// The loop continues after capacity reaches zero, so every stale quest of this
				// group under the tag is still returned to the pool.
				foreach (var quest in quests)
				{
					// A quest from this group that is waiting to be collected keeps its state,
					// while any other quest from this group is pooled and not re-granted in this
					// pass.
					if (quest.GroupId == GroupDescription.Id && quest.State != QuestState.CanCollect)
					{
						ReturnToPool(quest);
						continue;
					}

					if (capacity <= 0)
					{
						continue;
					}

					// Capacity drops only when a grant succeeds, so a failed grant lets the next
					// quest in weight order take the slot.
					if (TryGrantQuestToPlayer(quest, bag.AssociatedQuestsTag, scriptEngine, lifecycleContext, analytics, QuestAnalyticsReason.Receive))
					{
						capacity -= 1;
					}
				}
			}

			// Written after all bags are processed, so the schedule checks the next generation
			// against this run.
			BackedBundle[Keys.Player.Group.LastGenerationAt] = now;
			
			ResetReRolls();
		}

		public override Maybe<DateTime> NextGeneration(DateTime now)
		{
			return _schedule.NextGeneration(now, LastGenerationAt);
		}

		public override bool ReturnClaimedQuestToPool => false;
		
		public override QuestType QuestType => _schedule.QuestType;

		private Maybe<DateTime> LastGenerationAt => BackedBundle.FindAsDateTime(Keys.Player.Group.LastGenerationAt);
	}
}
