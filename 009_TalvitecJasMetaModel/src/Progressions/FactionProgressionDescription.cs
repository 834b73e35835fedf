/*
 * Holds one faction's level table, read by FactionProgression. Each entry carries the level, the
 * cumulative experience threshold, its rewards and an optional icon.
 */
using System.Collections.Generic;
using System.Linq;
using Talvitec.Jas.Meta.Model.Rewards;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Meta.Model.Progressions
{
    public class FactionProgressionDescription
    {
        public readonly IReadOnlyList<Entry> Entries;

        public FactionProgressionDescription(IReadOnlyList<Entry> entries)
        {
            Entries = entries;
        }

        /// <summary>
        /// Looks up the entry whose Level field is one above the given level, and falls back to the
        /// last entry. Example: with levels 0 to 3, asking for 3 returns the level-3 entry. The
        /// list must not be empty.
        /// </summary>
        public Entry GetNextOrMax(int level)
        {
            var nextLevel = level + 1;
            var nextEntry =
                Entries.FirstOrDefault(
                    entry => entry.Level == nextLevel);
            if (nextEntry == null) nextEntry = Entries[Entries.Count - 1];
            return nextEntry;
        }

        public class Entry
        {
            /// <summary>
            /// A level-0 entry with 0 experience, an empty rewards container and no icon.
            /// </summary>
            public static readonly Entry Initial =
                new Entry(0, 0, new RewardsContainer("", new RewardsGroup[] { }), Maybe<string>.None);
            
            public readonly int Level;
            public readonly int Exp;
            public readonly RewardsContainer Rewards;
            public readonly Maybe<string> IconPrefab;

            public Entry(int level, int exp, RewardsContainer rewards, Maybe<string> iconPrefab)
            {
                Level = level;
                Exp = exp;
                Rewards = rewards;
                IconPrefab = iconPrefab;
            }
        }
    }
}
