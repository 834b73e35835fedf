/*
 * Builds the per-level upgrade progression for one unit's blueprint from the game config. Parse
 * scans every blueprint carrying the progression tag and keeps those whose unit field names this
 * unit. It turns each data entry into a ParsedEntry through ParseProgressionEntry, rejects
 * duplicate levels and merges in errors from the perk progression parser. It then checks that the
 * levels form a proper sequence from the progression start level. CreateBundle packs the result
 * into one Bundle, ordered by level, with the perk progressions attached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talvitec.Meta.Engine.Commons;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Meta.Model.Progressions;
using Talvitec.Jas.Meta.Model.Utils;

namespace Talvitec.Jas.Meta.Model.Upgrades
{
    public static class UpgradableItemProgressionParser
    {
        /// <summary>
        /// Returns either the collected errors or an optional bundle. The bundle is None when no
        /// entries target this unit, and it is reported only when no error was found at any stage.
        /// </summary>
        public static Validated<Maybe<Bundle>, Error> Parse(GameConfig source, Blueprint unitBlueprint)
        {
            var srcBlueprints = source.Blueprints.FindByTag(UpgradableItemDefinitions.Progression.Cfg.Raw.BlueprintTag);

            // Keyed by level, so entries from several matching blueprints merge into one
            // progression.
            var parsedProgression = new Dictionary<int, ParsedEntry>();

            // Stays null until the first error; the `is {Count: > 0}` checks below treat null as
            // no errors.
            List<Error> errors = default;

            foreach (var srcBlueprint in srcBlueprints)
            {
                // Blueprints without a unit field are skipped. Blueprints whose unit differs from
                // this unit's id, compared case-insensitively, are skipped too.
                if (!srcBlueprint.TryGet(UpgradableItemDefinitions.Progression.Cfg.Raw.Unit, out var progAssignedUnitName)
                    || !progAssignedUnitName.AsString().Equals(unitBlueprint.Id.Value, StringComparison.OrdinalIgnoreCase))
                    continue;

                foreach (var srcEntry in srcBlueprint.DataList)
                {
                    var parseEntryValidated = ParseProgressionEntry(srcBlueprint, srcEntry, unitBlueprint);

                    if (parseEntryValidated.IsFail)
                    {
                        // A bad entry does not stop the scan, so one pass reports every broken
                        // entry.
                        parseEntryValidated.CollectErrorsTo(ref errors);
                        continue;
                    }
                    
                    var parsedEntry = parseEntryValidated.Model;

                    // A level defined twice is an error even when the two entries come from
                    // different blueprints; the first one parsed is kept.
                    if (parsedProgression.ContainsKey(parsedEntry.Level))
                    {
                        (errors ??= new List<Error>()).Add(new Error(
                            $"Blueprint(id={unitBlueprint.Id.Value})",
                            $"Blueprint(id={srcBlueprint.Id.Value})",
                            $"Unit '{unitBlueprint.Id.Value}' progression entry duplicate detected ({$"level={parsedEntry.Level})"}"));
                        continue;
                    }

                    parsedProgression.Add(parsedEntry.Level, parsedEntry);
                }
            }

            // The perk progressions are parsed even when no level entries were found, so their
            // errors are still reported.
            var perkProgressionsValidated = UpgradableItemPerkProgressionParser.Parse(source, unitBlueprint);
            perkProgressionsValidated.CollectErrorsTo(ref errors);

            // The List<Error> is converted implicitly to the failed result.
            if (errors is {Count: > 0})
                return errors;

            // Emptiness is checked only after errors, so a unit with no progression and no errors
            // gets None rather than a failure.
            if (parsedProgression.Count == 0)
                return Maybe.None<Bundle>();

            // The sequence check needs the complete, duplicate-free map, so it runs last and may
            // add more errors.
            ValidationHelpers.ValidateProgressionSequence(unitBlueprint, parsedProgression, UpgradableItemDefinitions.Progression.StartLevel,
                $"{unitBlueprint.Id.Value} progression", ref errors);

            if (errors is {Count: > 0})
                return errors;

            return Maybe.Some(CreateBundle(parsedProgression.Values, perkProgressionsValidated.Model));
        }

        private sealed class ParsedEntry
        {
            public readonly int Level;
            public readonly Bundle Bundle;

            public ParsedEntry(int level, Bundle bundle)
            {
                Level = level;
                Bundle = bundle;
            }
        }

        private static Validated<ParsedEntry, Error> ParseProgressionEntry(Blueprint srcBlueprint, BundleSnapshot srcEntry,
            Blueprint unitBlueprint)
        {
            // Each Join adds one validated field from the raw entry and binds its value to an out
            // variable. Produce's lambda then reads those bound values to build the entry.
            return srcEntry.ValidatedInt(srcBlueprint, UpgradableItemDefinitions.Progression.Cfg.Raw.Level)
                .Join(out var level)

                .Join(srcEntry.ValidatedEnum<UpgradeKind>(srcBlueprint, UpgradableItemDefinitions.Progression.Cfg.Raw.TokenKind), out var upgradeKind)
                .Join(ValidationHelpers.ValidateUpgradeToken(unitBlueprint, unitBlueprint,
                    UpgradableItemDefinitions.Progression.Cfg.Raw.UnitProgressionKind, srcBlueprint, srcEntry,
                    UpgradableItemDefinitions.Progression.Cfg.Raw.TokenKind), out var upgradeToken)
                .Join(srcEntry.ValidatedInt(srcBlueprint, UpgradableItemDefinitions.Progression.Cfg.Raw.TokenAmount),
                    out var upgradeTokenAmount)

                .Join(srcEntry.ValidatedCurrency(srcBlueprint, UpgradableItemDefinitions.Progression.Cfg.Raw.Currency),
                    out var upgradeCurrency)
                .Join(srcEntry.ValidatedInt(srcBlueprint, UpgradableItemDefinitions.Progression.Cfg.Raw.CurrencyAmount),
                    out var upgradeCurrencyAmount)
                .Produce(() =>
                {
                    // Predefined raw fields are renamed to internal keys. Every key that is not
                    // predefined is copied into the Modifiers sub-bundle as a per-level attribute
                    // change.
                    var bundle = new Bundle
                    {
                        [UpgradableItemDefinitions.Progression.Cfg.Internal.Level] = level,

                        [UpgradableItemDefinitions.Progression.Cfg.Internal.UpgradeKind] = upgradeKind.ToString(),
                        [UpgradableItemDefinitions.Progression.Cfg.Internal.UpgradeTokenName] = upgradeToken.Name,
                        [UpgradableItemDefinitions.Progression.Cfg.Internal.UpgradeTokenAmount] = upgradeTokenAmount,

                        [UpgradableItemDefinitions.Progression.Cfg.Internal.UpgradeCurrencyName] = upgradeCurrency.Name,
                        [UpgradableItemDefinitions.Progression.Cfg.Internal.UpgradeCurrencyAmount] = upgradeCurrencyAmount,

                        [UpgradableItemDefinitions.Progression.Cfg.Internal.Modifiers] = srcEntry.CopyAsBundle((key, _) =>
                            !UpgradableItemDefinitions.Progression.Cfg.Raw.IsPredefinedKey(key)),
                    };

                    return new ParsedEntry(level, bundle);
                });
        }

        /// <summary>
        /// Entries are written at consecutive integer indices in ascending level order. For
        /// example, levels 4, 2 and 3 become indices 0, 1 and 2 holding levels 2, 3 and 4.
        /// </summary>
        private static Bundle CreateBundle(IEnumerable<ParsedEntry> progression, Maybe<Bundle> perkProgressionsOpt)
        {
            var blueprintData = new Bundle();

            var idx = 0;
            foreach (var entry in progression.OrderBy(b => b.Level))
            {
                blueprintData[idx] = entry.Bundle;
                idx++;
            }

            // The perk progressions key is added only when the perk parser produced a bundle.
            if (perkProgressionsOpt.TryGet(out var perkProgressions))
                blueprintData[UpgradableItemDefinitions.Progression.Cfg.Internal.PerkProgressions] = perkProgressions;

            return blueprintData;
        }
    }
}
