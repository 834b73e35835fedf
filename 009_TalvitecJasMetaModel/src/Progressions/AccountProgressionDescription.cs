/*
 * Holds the account level table and the per-faction level tables that AccountProgression and
 * FactionProgression read. Building it from game config is handed to AccountProgressionConfig.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Meta.Model.Progressions.Config;
using Talvitec.Jas.Meta.Model.Rewards;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Progressions
{
    public class AccountProgressionDescription
    {
        /// <summary>
        /// AccountProgression indexes this list by account level, so it needs an entry for every
        /// level the faction levels can add up to.
        /// </summary>
        public readonly IReadOnlyList<Entry> Entries;
        public readonly IReadOnlyDictionary<Faction, FactionProgressionDescription> Factions;

        public AccountProgressionDescription(
            IReadOnlyList<Entry> entries,
            IReadOnlyDictionary<Faction, FactionProgressionDescription> factions)
        {
            Entries = entries;
            Factions = factions;
        }

        public static AccountProgressionDescription FromIntermediateConfig(GameConfig config,
            RewardsCollection rewards)
        {
            return AccountProgressionConfig.ExtractFromIntermediateConfig(config, rewards);
        }

        public class Entry
        {
            /// <summary>
            /// A level-0 entry with an empty rewards container (empty id, no groups) and no icon.
            /// </summary>
            public static readonly Entry
                Initial = new Entry(0, new RewardsContainer("", Array.Empty<RewardsGroup>()), Maybe<string>.None);

            public readonly int Level;
            public readonly RewardsContainer Rewards;
            public readonly Maybe<string> IconPrefab;

            public Entry(int level, RewardsContainer rewards, Maybe<string> iconPrefab)
            {
                Level = level;
                Rewards = rewards;
                IconPrefab = iconPrefab;
            }
        }
    }
}
