/*
 * Turns a blueprint's progression bundle into an ordered list of upgrade levels, each with a token
 * price, a currency price, an upgrade kind and a modifier bundle, plus the perk branches that
 * UpgradableItemPerkProgressionLoader reads from the same bundle. Entries keep the bundle's order.
 * The lookup methods turn a level into a list position by subtracting a start level, so entries
 * must be stored in level order without gaps.
 */
using System.Collections.Generic;
using System.Linq;
using Talvitec.Meta.Engine.Commons;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Jas.Meta.Model.Utils;


namespace Talvitec.Jas.Meta.Model.Upgrades
{
    public sealed class UpgradableItemDescription
    {
        /// <summary>
        /// This is the level held at Entries[0]. GetLevelEntry and FindLevelEntry subtract it, so
        /// level 2 maps to index 0 and level 5 to index 3.
        /// </summary>
        private const int ProgressionStartLevel = 2;
        
        
        public sealed class Entry
        {
            public readonly int Level;
            public readonly UpgradeKind Kind;
            /// <summary>
            /// From always fills this with two prices: the upgrade token first, then the currency.
            /// </summary>
            public readonly IReadOnlyCollection<Price> Price;
            public readonly BundleSnapshot Modifications;
            
            public Entry(int level, UpgradeKind kind, IReadOnlyCollection<Price> price, 
                BundleSnapshot modifications)
            {
                Level = level;
                Kind = kind;
                Price = price;
                Modifications = modifications;
            }
        }
        
        
        public readonly int MaxLevel;
        public readonly IReadOnlyList<Entry> Entries;
        public readonly IReadOnlyList<UpgradableItemPerkProgression> PerksProgressions;
        
        
        /// <summary>
        /// From returns this when the blueprint has no progression bundle. MaxLevel is 0 and both
        /// lists are empty.
        /// </summary>
        public static readonly UpgradableItemDescription Empty = new UpgradableItemDescription(
            default, System.Array.Empty<Entry>(), System.Array.Empty<UpgradableItemPerkProgression>());


        public static UpgradableItemDescription From(Blueprint blueprint)
        {
            if (!blueprint.TryGetAsBundleSnapshot(Keys.Progression, out var progressionBundle))
            {
                return Empty;
            }
            
            
            // When the bundle holds perk progressions, the loop reads one indexed entry fewer and
            // skips the last one, so the perk entry must sit at the end. With 6 entries and perks
            // present, indices 0 to 4 are read.
            var perkProgressionLoadingResult = UpgradableItemPerkProgressionLoader
                .Load(progressionBundle, out var upgradablePerkProgression) ? 1 : 0;
            
            var maxLvl = 0;
            var entries = new List<Entry>();
            for (int i = 0; i < (progressionBundle.EntriesCount - perkProgressionLoadingResult); i++)
            {
                var progressionEntry = progressionBundle[i].AsBundleSnapshot();
                var progressionPrice = new[]
                {
                    new Price(
                        Currency.ValueOf(progressionEntry[
                            UpgradableItemDefinitions.Progression.Cfg.Internal.UpgradeTokenName]
                            .AsString()),
                        progressionEntry[
                            UpgradableItemDefinitions.Progression.Cfg.Internal.UpgradeTokenAmount]
                            .AsInt())
                    , 
                    new Price(
                        Currency.ValueOf(progressionEntry[
                            UpgradableItemDefinitions.Progression.Cfg.Internal.UpgradeCurrencyName]
                            .AsString()),
                    progressionEntry[
                        UpgradableItemDefinitions.Progression.Cfg.Internal.UpgradeCurrencyAmount]
                        .AsInt())
                };
                
                var entryModifications = progressionEntry[Keys.Modifiers].AsBundleSnapshot();
                var entry = new Entry(
                    progressionEntry[UpgradableItemDefinitions.Progression.Cfg.Internal.Level].AsInt(), 
                    progressionEntry[UpgradableItemDefinitions.Progression.Cfg.Internal.UpgradeKind]
                        .AsEnum<UpgradeKind>(),
                    progressionPrice, 
                    entryModifications);
                
                // MaxLevel is the highest Level seen, not the entry count, and it stays 0 when the
                // loop reads nothing.
                if(entry.Level > maxLvl) maxLvl = entry.Level;
                entries.Add(entry);
            }

            
            return new UpgradableItemDescription(maxLvl, entries, upgradablePerkProgression);
        }
        

        public UpgradableItemDescription(int maxLevel, IReadOnlyList<Entry> entries,
            IReadOnlyList<UpgradableItemPerkProgression> perksProgressions)
        {
            Entries = entries;
            MaxLevel = maxLevel;
            PerksProgressions = perksProgressions;
        }

        /// <summary>
        /// A level below 2, or past the last entry, gives an out-of-range list index.
        /// FindLevelEntry is the checked form.
        /// </summary>
        public Entry GetLevelEntry(int level) => 
            Entries[level - ProgressionStartLevel];

        public Maybe<Entry> FindLevelEntry(int level)
        {
            var untyped = level - ProgressionStartLevel;
            // Returns None instead of throwing for the same levels; for example, level 1 gives
            // index -1.
            return untyped < 0 || untyped >= Entries.Count 
                ? Maybe<Entry>.None 
                : Maybe<Entry>.Some(Entries[untyped]);
        }

        public bool FindNextLevelEntries(UpgradableTrait upgradableTrait, out Entry foundEntry) => 
            FindNextLevelEntry(upgradableTrait.Level, out foundEntry);

        /// <summary>
        /// Finds the entry for level + 1, offset by
        /// UpgradableItemDefinitions.Progression.StartLevel rather than the local constant. Ensure
        /// requires level to be at least 1. It returns false with a null entry when the index is
        /// past the end of Entries.
        /// </summary>
        public bool FindNextLevelEntry(int level, out Entry foundEntry)
        {
            Ensure.That(level >= 1, "Level can't be less then one.");
            var untyped = level + 1 - UpgradableItemDefinitions.Progression.StartLevel;
            if (untyped >= Entries.Count)
            {
                foundEntry = null;
                return false;
            }
            
            foundEntry = Entries[untyped];
            return true;
        }
    }
}
