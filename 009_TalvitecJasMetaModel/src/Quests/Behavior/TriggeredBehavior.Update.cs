/*
 * Part of TriggeredBehavior. It is the per-update pass that tops up the group's bags through
 * TryGrantQuestToPlayer, skipping quests whose grant trigger this session has not seen.
 */
using System;
using System.Linq;
using Talvitec.Jas.Meta.Model.Analytics;
using Talvitec.Jas.Meta.Model.Quests.Script;
using Talvitec.Meta.Engine.Core.Engine.Flow;

namespace Talvitec.Jas.Meta.Model.Quests.Behavior
{
    public partial class TriggeredBehavior
    {
        /// <summary>
        /// Fills each bag up to its capacity, in config order, with free quests whose grant
        /// trigger (if any) fired in this session and whose grant condition holds.
        /// </summary>
        public override void Update(DateTime now, IScriptEngine scriptEngine, IQuestLifecycleContext lifecycleContext, PlayerSessionData sessionData, IMetaAnalytics analytics)
        {
            for (var i = 0; i < GroupDescription.Bags.Count; ++i)
            {
                var bag = GroupDescription.Bags[i];
                // Free room is the bag's capacity minus the group's quests already tagged for this
                // bag. A bag of 3 holding 1 allows 2 grants in this pass. A full or overfull bag
                // gives zero or less, and the first candidate breaks the loop.
                var capacity = bag.Capacity - QuestsCollection.InGroup(GroupDescription.Id)
                    .Count(quest => quest.BagTag == bag.AssociatedQuestsTag);

                foreach (var quest in QuestsCollection.WithTag(bag.AssociatedQuestsTag).ToList())
                {
                    if (capacity <= 0)
                    {
                        break;
                    }
                    if (quest.Description.GrantTrigger.TryGet(out var trigger) && !sessionData.HasQuestTrigger(trigger))
                    {
                        continue;
                    }
                    // A failed grant leaves capacity as it was, so the next candidate can still
                    // take the slot.
                    if (TryGrantQuestToPlayer(quest, bag.AssociatedQuestsTag, scriptEngine, lifecycleContext, analytics, QuestAnalyticsReason.Receive))
                    {
                        capacity -= 1;
                    }
                }
            }
        }
    }
}
