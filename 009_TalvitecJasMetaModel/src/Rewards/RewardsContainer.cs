/*
 * Holds a reward container as groups of weighted entries and either opens it with a random draw or
 * reports drop chances per slot. Open passes every group through OpenGroup, which orders entries
 * by a weighted random key and takes those whose Cost still fits the group's Volume budget,
 * skipping the shared Nothing marker. CalculateChances computes one Chances object per group and
 * repeats it once per unit of Volume, splitting currency rewards into token and plain currency
 * tables. Both paths only read Groups and keep no state between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talvitec.Jas.Meta.Model.Upgrades;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Rewards
{
    public class RewardsContainer
    {
        public readonly string Id;
        public readonly IReadOnlyList<RewardsGroup> Groups;

        /// <summary>
        /// Returns one Chances per unit of group Volume, in group order; a group with Volume 3 adds
        /// the same Chances instance three times, so changing one slot changes all of that group's
        /// slots.
        /// </summary>
        public IReadOnlyList<Chances> CalculateChances()
        {
            List<Chances> list = new List<Chances>(Groups.Count);
            for (int i = 0; i < Groups.Count; i++)
            {
                RewardsGroup group = Groups[i];
                Chances chances = CalculateChancesInGroup(group);
                for (int j = 0; j < group.Volume; j++)
                {
                    list.Add(chances);
                }
            }
            return list;

            // Non-Nothing weights are divided by their own sum, so each Thing.Chance is
            // conditional on the group yielding something, while Nothing weights are divided by
            // the sum of all weights. Example: Nothing weight 1 and a currency weight 3 give
            // currency Chance 1.0 and group Chance 0.75.
            static Chances CalculateChancesInGroup(RewardsGroup group)
            {
                Chances chances = new Chances();
                float total = 0;
                float totalWithNothing = 0;
                float nothingChance = 0;
                for (int i = 0; i < group.Entries.Count; i++)
                {
                    RewardsGroup.Entry entry = group.Entries[i];
                    if (!ReferenceEquals(entry.Thing, RewardThingNothing.Instance))
                        total += entry.Weight;
                    totalWithNothing += entry.Weight;
                }

                for (int i = 0; i < group.Entries.Count; i++)
                {
                    RewardsGroup.Entry entry = group.Entries[i];
                    if (ReferenceEquals(entry.Thing, RewardThingNothing.Instance))
                    {
                        nothingChance += entry.Weight / totalWithNothing;
                        continue;
                    }

                    float entryChance = entry.Weight / total;
                    // Only currency rewards are tallied; other non-Nothing things still count in
                    // total but get no dictionary entry.
                    if (entry.Thing is RewardThingCurrency rewardThingCurrency)
                    {
                        // Currencies that TokensProvider deconstructs into a progression type and
                        // upgrade kind go to Tokens, all others to Currencies.
                        if (TokensProvider.TryDeconstruct(rewardThingCurrency.Currency, out ProgressionType progressionType, out UpgradeKind upgradeKind))
                        {
                            (ProgressionType, UpgradeKind) key = (progressionType, upgradeKind);
                            // When several entries share a key, Amount comes from the first one
                            // met and later ones only add to Chance.
                            if (!chances.Tokens.TryGetValue(key, out Thing thing))
                            {
                                thing = new Thing
                                {
                                    Amount = rewardThingCurrency.Amount,
                                };
                                chances.Tokens.Add(key, thing);
                            }
                            thing.Chance += entryChance;
                        }
                        else
                        {
                            if (!chances.Currencies.TryGetValue(rewardThingCurrency.Currency, out Thing thing))
                            {
                                thing = new Thing
                                {
                                    Amount = rewardThingCurrency.Amount,
                                };
                                chances.Currencies.Add(rewardThingCurrency.Currency, thing);
                            }
                            thing.Chance += entryChance;
                        }
                    }
                }
                chances.Chance = 1 - nothingChance;
                return chances;
            }
        }

        public RewardsContainer(string id, IReadOnlyList<RewardsGroup> groups)
        {
            Id = id;
            Groups = groups;
        }

        /// <summary>
        /// Builds one group of Volume 1 holding one entry of weight 1 and cost 1, so opening yields
        /// thing every time unless it is the Nothing instance.
        /// </summary>
        public static RewardsContainer Single(string id, IRewardThing thing)
        {
            return new RewardsContainer(
                id,
                new[]
                {
                    new RewardsGroup(
                        1,
                        new[]
                        {
                            new RewardsGroup.Entry(1, 1, thing)
                        }
                    )
                }
            );
        }

        /// <summary>
        /// True when any group has more than one entry.
        /// </summary>
        public bool ContainsRandomContent
        {
            get
            {
                foreach (RewardsGroup group in Groups)
                {
                    if (group.Entries.Count > 1)
                        return true;
                }
                return false;
            }
        }

        public IEnumerable<IRewardThing> Open()
        {
            // Creates a new Random on each call; pass a seeded Random to Open(Random) to repeat a
            // draw.
            Random random = new Random();
            return Open(random);
        }

        public IEnumerable<IRewardThing> Open(Random random)
        {
            // ToArray performs all draws now, so enumerating the result again does not re-roll.
            return Groups.SelectMany(g => OpenGroup(g, random)).ToArray();
        }

        private static IEnumerable<IRewardThing> OpenGroup(RewardsGroup group, Random random)
        {
            int volume = group.Volume;
            // Key u^(1/Weight) with u uniform in [0,1), sorted descending, gives weighted sampling
            // without replacement: heavier entries tend to come first and no entry is taken twice.
            var entries = group.Entries.OrderByDescending(e => Math.Pow(random.NextDouble(), 1.0 / e.Weight)).ToList();
            for (int i = 0; i < entries.Count && volume > 0; i++)
            {
                RewardsGroup.Entry entry = entries[i];
                // Entries too costly for the remaining budget are skipped while later cheaper ones
                // may still fit. Example: Volume 2 with order A cost 1, B cost 2, C cost 1 takes
                // A, skips B, takes C.
                if (entry.Cost > volume)
                    continue;
                volume -= entry.Cost;
                // Nothing still spends its Cost, which is how it lowers the number of real rewards
                // from a group.
                if (ReferenceEquals(entry.Thing, RewardThingNothing.Instance))
                    continue;
                yield return entry.Thing;
            }
        }

        public class Chances
        {
            public float Chance;
            public readonly Dictionary<Currency, Thing> Currencies = new Dictionary<Currency, Thing>();
            public readonly Dictionary<(ProgressionType, UpgradeKind), Thing> Tokens = new Dictionary<(ProgressionType, UpgradeKind), Thing>();
        }

        public class Thing
        {
            public int Amount;
            public float Chance;

            public Thing() { }

            public Thing(int amount)
            {
                Amount = amount;
            }

            public Thing(int amount, float chance)
            {
                Amount = amount;
                Chance = chance;
            }
        }
    }
}
