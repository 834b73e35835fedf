/*
 * Builds the perk progression bundle for one unit from the game config. It gathers each blueprint
 * with the perk progression tag whose Unit value matches the unit's id ignoring case, parses every
 * data row, and groups rows by branch and then by level. Any parse error or repeated branch/level
 * pair ends the run with the error list, and no matching rows give None. Otherwise each branch's
 * level sequence and length are checked, and CreateBundle writes the result in the indexed layout
 * the loader reads.
 */
using System.Collections.Generic;
using System.Linq;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Meta.Model.Utils;


namespace Talvitec.Jas.Meta.Model.Upgrades
{
    public static class UpgradableItemPerkProgressionParser
    {
        /// <summary>
        /// One parsed row: its level and branch, used for grouping, and Bundle, the internal form
        /// copied into the output.
        /// </summary>
        private sealed class ParsedEntry
        {
            public readonly int Level;
            public readonly int Branch;
            public readonly LocalizableText Text;
            public readonly Bundle Bundle;


            public ParsedEntry(int level, int branch, LocalizableText text, Bundle bundle)
            {
                Level = level;
                Branch = branch;
                Bundle = bundle;
                Text = text;
            }
        }


        public static Validated<Maybe<Bundle>, Error> Parse(GameConfig source, Blueprint unitBlueprint)
        {
            var progressionBlueprint = source.Blueprints.FindByTag(
                UpgradableItemDefinitions.PerkProgression.Cfg.Raw.BlueprintTag);
            
            
            // Maps branch number to (level to entry), so the inner key catches a second row with
            // the same branch and level.
            var branches = new Dictionary<int, Dictionary<int, ParsedEntry>>();
            List<Error> errors = null;
            foreach (var blueprint in progressionBlueprint)
            {
                // A blueprint with no Unit value, or one naming another unit, is skipped without
                // error.
                if (!blueprint.TryGet(UpgradableItemDefinitions.PerkProgression.Cfg.Raw.Unit, out var unitsBundle))
                {
                    continue;
                }
                 
                if(unitsBundle.AsString().Equals(unitBlueprint.Id.Value, System.StringComparison.OrdinalIgnoreCase)
                   == false) continue;

                foreach (var srcEntry in blueprint.DataList)
                {
                    var parseResult = ParseProgressionEntry(blueprint, srcEntry);
                    if (parseResult.IsFail)
                    {
                        parseResult.CollectErrorsTo(ref errors);
                        continue;
                    }

                    var entry = parseResult.Model;
                    if (!branches.TryGetValue(entry.Branch, out var progressionEntries))
                    {
                        progressionEntries = new Dictionary<int, ParsedEntry>();
                        branches.Add(entry.Branch, progressionEntries);
                    } 

                    if (!progressionEntries.ContainsKey(entry.Level))
                    {
                        progressionEntries.Add(entry.Level, entry);
                    }
                    else
                    {
                        // The first row for a branch/level pair is kept, and each later one adds
                        // an error, which fails the whole parse.
                        errors ??= new List<Error>();
                        errors.Add(new Error(
                            $"Blueprint(id={unitBlueprint.Id.Value})", 
                            $"Blueprint(id={blueprint.Id.Value})",
                            $"Unit '{unitBlueprint.Id.Value}' progression entry duplicate detected (" +
                            $"branch={entry.Branch}," +
                            $"level={entry.Level})"));
                    }
                }
            }
            
            // Parse and duplicate errors are returned before the sequence checks run, so those
            // checks only see well-formed branches.
            if (errors != null && errors.Count > 0)
            {
                return errors;
            } 
            
            if (branches.Count == 0) 
            {
                return Maybe.None<Bundle>();
            }

            
            // This is the length of whichever branch the dictionary yields first. Every branch
            // must equal it, so the choice does not change whether the check fails, and each
            // branch of a different length adds its own copy of the error.
            var branchRef = branches.Values.First().Count;
            foreach (var branch in branches)
            {
                var branchId = branch.Key;
                var entries = branch.Value;
                
                // Checks this branch's levels against PerkProgression.StartLevel and appends any
                // problems to errors.
                ValidationHelpers.ValidateProgressionSequence(
                    unitBlueprint,
                    entries,
                    UpgradableItemDefinitions.PerkProgression.StartLevel,
                    $"{unitBlueprint.Id.Value} perk progression (branch={branchId})", 
                    ref errors);

                if (entries.Count == branchRef) continue;
                
                errors ??= new List<Error>();
                errors.Add(new Error(
                     unitBlueprint.Source(),
                     $"{unitBlueprint.Id.Value} perk progression",
                    "All perk progression branches should have same length."));
            }
            
            
            if (errors != null && errors.Count > 0)
            {
                return errors;
            }
            return Maybe.Some(CreateBundle(branches));
        }

        private static Validated<ParsedEntry, Error> ParseProgressionEntry(Blueprint srcBlueprint, BundleSnapshot srcEntry)
        {
            // Reads level, branch and a non-empty loc key as required fields, plus two optional
            // loc arguments. Produce builds the entry from the joined values.
            return Validation.Join(ValidationHelpers.ValidatedInt(srcEntry, srcBlueprint,
                        UpgradableItemDefinitions.PerkProgression.Cfg.Raw.Level), out int level)
                .Join(ValidationHelpers.ValidatedInt(srcEntry, srcBlueprint,
                        UpgradableItemDefinitions.PerkProgression.Cfg.Raw.Branch), out int branch)
                .Join(ValidationHelpers.ValidatedNotEmptyString(
                        srcEntry, srcBlueprint, UpgradableItemDefinitions.PerkProgression.Cfg.Raw.LocKey),
                    out string locKey)
                .Join(ValidationHelpers.ValidatedStringOpt(
                        srcEntry, srcBlueprint, UpgradableItemDefinitions.PerkProgression.Cfg.Raw.LocArg1),
                    out Maybe<string> locArg1)
                .Join(ValidationHelpers.ValidatedStringOpt(
                        srcEntry, srcBlueprint, UpgradableItemDefinitions.PerkProgression.Cfg.Raw.LocArg2),
                    out Maybe<string> locArg2)
                .Produce(() =>
                {
                    // SelectMany over the Maybe values drops absent arguments and closes the gap:
                    // with only LocArg2 set, its value becomes argument 0.
                    var text = new LocalizableText(
                        locKey,
                        new[] {locArg1, locArg2}.SelectMany(opt => opt).ToArray());

                    // Every column that is not a predefined perk key is kept under Modifiers, so
                    // any extra column in a row becomes part of the entry's Modifications.
                    var entryBundle = new Bundle
                    {
                        [UpgradableItemDefinitions.PerkProgression.Cfg.Internal.Level] = level,
                        [UpgradableItemDefinitions.PerkProgression.Cfg.Internal.Branch] = branch,
                        [UpgradableItemDefinitions.PerkProgression.Cfg.Internal.LocKey] = locKey,
                        [UpgradableItemDefinitions.PerkProgression.Cfg.Internal.Modifiers] = 
                            srcEntry.CopyAsBundle((key, _) => 
                                !UpgradableItemDefinitions.PerkProgression.Cfg.Raw.IsPredefinedKey(key))
                    };
                    // LocArgs is stored as an index-keyed bundle, and only when there is at least
                    // one argument.
                    if (text.LocArgs.Count > 0)
                    {
                        var args = new Bundle();
                        for (var i = 0; i < text.LocArgs.Count; i++)
                        {
                            args[i] = text.LocArgs[i];
                        }

                        entryBundle[UpgradableItemDefinitions.PerkProgression.Cfg.Internal.LocArgs] = args;
                    }

                    return new ParsedEntry(level, branch, text, entryBundle);
                });
        }

        private static Bundle CreateBundle(Dictionary<int, Dictionary<int, ParsedEntry>> branches)
        {
            var bundle = new Bundle();
            var index = 0;
            // Branches are written in ascending key order at indices 0, 1, 2 and so on. The loader
            // numbers them by index plus one, so keys 2 and 5 come back as branches 1 and 2.
            foreach (var branch in branches.OrderBy(b => b.Key))
            {
                var bundleProgression = new Bundle();
                var sortedEntries = branch.Value;
                var bundleIndex = 0;
                // Within a branch, entries are written in ascending level order, whatever their
                // row order in the config.
                foreach (var progression in sortedEntries.Values.OrderBy(b => b.Level))
                {
                    bundleProgression[bundleIndex] = progression.Bundle;
                    bundleIndex++;
                }
                
                bundle[index] = bundleProgression;
                index++;
            }

            return bundle;
        }
    }
}
