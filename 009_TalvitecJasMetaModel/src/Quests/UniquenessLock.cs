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
            // Quests in any state other than None or Timeout count as non-unique. None counts as
            // unique. Timeout is not counted at all.
            if (questState != QuestState.None && questState != QuestState.Timeout)
            {
                IncNonUniq(quest.Description.UniquenessGroup);
                return;
            }
            if (questState == QuestState.None)
            {
                IncUniq(quest.Description.UniquenessGroup);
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
