using System.Collections.Generic;
using JetBrains.Annotations;
using Talvitec.Meta.Engine.Commons;

namespace Talvitec.Jas.Meta.Model.Quests
{
    /// <summary>
    /// Recalcs uniqueness groups counts before generation.
    /// </summary>
    public class UniquenessLock
    {
        /// <summary>
        /// Counts is a class, so increments through the reference from GetCounts update the stored
        /// entry.
        /// </summary>
        private readonly Dictionary<int, Counts> _counts = new();

        public void IncNonUniq(int uniquenessGroup)
        {
            // -1 marks a quest outside any uniqueness group. Such quests are not counted.
            if (uniquenessGroup == -1)
            {
                return;
            }
            var counts = GetCounts(uniquenessGroup);
            counts.nonUniq++;
        }

        public void Inc(PlayerQuest quest)
        {
            var questState = quest.State;
            // Quests in any state other than Free or Collected count as non-unique. Free counts as
            // unique. Collected is not counted at all.
            if (questState != QuestState.Free && questState != QuestState.Collected)
            {
                IncNonUniq(quest.Description.UniquenessGroup.GetOrElse(-1));
                return;
            }
            if (questState == QuestState.Free)
            {
                IncUniq(quest.Description.UniquenessGroup.GetOrElse(-1));
            }
        }

        public void IncUniq(int uniquenessGroup)
        {
            if (uniquenessGroup == -1)
            {
                return;
            }
            var counts = GetCounts(uniquenessGroup);
            counts.uniq++;
        }

        /// <summary>
        /// A quest outside any uniqueness group is never locked; one inside is locked while any
        /// quest of its group is held.
        /// </summary>
        public bool IsLocked(QuestDescription description)
        {
            return description.UniquenessGroup.TryGet(out var group) && GetCounts(group).nonUniq > 0;
        }

        /// <summary>
        /// Called when a quest is granted: it moves from the unique to the non-unique count.
        /// </summary>
        public void EnterLock(QuestDescription description)
        {
            if (!description.UniquenessGroup.TryGet(out var group))
            {
                return;
            }
            var counts = GetCounts(group);
            counts.uniq--;
            counts.nonUniq++;
        }

        /// <summary>
        /// Called when a quest returns to the pool: the reverse of EnterLock.
        /// </summary>
        public void ExitLock(QuestDescription description)
        {
            if (!description.UniquenessGroup.TryGet(out var group))
            {
                return;
            }
            var counts = GetCounts(group);
            counts.nonUniq--;
            counts.uniq++;
        }

        private Counts GetCounts(int uniquenessGroup)
        {
            if (!_counts.TryGetValue(uniquenessGroup, out var counts))
            {
                _counts[uniquenessGroup] = counts = new Counts();
            }
            return counts;
        }
        
        private class Counts
        {
            public int nonUniq = 0;
            public int uniq = 0;
        }
    }
}
