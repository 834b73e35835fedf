/*
 * Defines a reward group as a Volume budget plus weighted entries, each with a Cost spent from
 * that budget when RewardsContainer opens the group.
 */
using System.Collections.Generic;

namespace Talvitec.Jas.Meta.Model.Rewards
{
    public sealed class RewardsGroup
    {
        public readonly int Volume;
        public readonly IReadOnlyList<Entry> Entries;

        public RewardsGroup(int volume, IReadOnlyList<Entry> entries)
        {
            Volume = volume;
            Entries = entries;
        }

        public sealed class Entry
        {
            /// <summary>
            /// Relative weight, compared only with the other entries of the same group.
            /// </summary>
            public readonly int Weight;
            public readonly int Cost;
            public readonly IRewardThing Thing;

            public Entry(int weight, int cost, IRewardThing thing)
            {
                Weight = weight;
                Cost = cost;
                Thing = thing;
            }
        }
    }
}
