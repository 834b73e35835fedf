/*
 * Private helpers behind the public AccountProgressionConfig entry points. IntermediateToModel
 * reads blueprints into faction and account progression descriptions, ModelToIntermediate writes
 * those descriptions back as blueprints, and RawToModel validates raw blueprints and gathers every
 * error it meets instead of stopping at the first. In all three, a fixed Initial entry sits at
 * index 0 and data row i becomes level i + 1; Initial never appears in a data list, so writing
 * skips it and reading adds it back. The raw path also creates reward containers for rows that
 * name none and registers checks that DeferredValidation runs later.
 */
using System.Collections.Generic;
using System.Linq;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Jas.Meta;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Meta.Model.Rewards;

namespace Talvitec.Jas.Meta.Model.Progressions.Config
{
    public static partial class AccountProgressionConfig
    {
        /// <summary>
        /// Unlike RawToModel, makes no checks of its own and returns no errors; values are taken as
        /// the indexer, AsInt, AsString and GetById yield them.
        /// </summary>
        private static class IntermediateToModel
        {
            public static FactionProgressionDescription ToFactionDescription(
                Blueprint blueprint,
                RewardsCollection rewardsCollection)
            {
                // Capacity is DataList.Count + 1 because Initial takes index 0; a blueprint with 3
                // rows gives Initial plus entries for levels 1, 2 and 3.
                var entries = new List<FactionProgressionDescription.Entry>(blueprint.DataList.Count + 1) { FactionProgressionDescription.Entry.Initial };

                for (var i = 0; i < blueprint.DataList.Count; i++)
                {
                    // Exp and the rewards container id are read as required fields, while the icon
                    // prefab goes through FindAsString as an optional one.
                    var entry = new FactionProgressionDescription.Entry(
                        i + 1,
                        blueprint.DataList[i][Keys.AccountProgression.RawConfig.Exp].AsInt(),
                        rewardsCollection.GetById(blueprint.DataList[i][Keys.AccountProgression.RawConfig.RewardsContainerId].AsString()),
                        blueprint.DataList[i].FindAsString(Keys.AccountProgression.RawConfig.IconPrefab)
                    );
                    entries.Add(entry);
                }

                return new FactionProgressionDescription(entries);
            }

            public static AccountProgressionDescription ToAccountDescription(
                Blueprint blueprint,
                IReadOnlyDictionary<Faction, FactionProgressionDescription> factions,
                RewardsCollection rewards)
            {
                // Same layout as the faction list, with Initial first, but account rows carry no
                // exp.
                var entries = new List<AccountProgressionDescription.Entry>(blueprint.DataList.Count + 1) { AccountProgressionDescription.Entry.Initial };

                for (var i = 0; i < blueprint.DataList.Count; i++)
                {
                    var rewardsContainerId = blueprint.DataList[i][Keys.AccountProgression.RawConfig.RewardsContainerId].AsString();
                    var rewardContainer = rewards.GetById(rewardsContainerId);
                    var iconPrefab = blueprint.DataList[i].FindAsString(Keys.AccountProgression.RawConfig.IconPrefab);
                    var entry = new AccountProgressionDescription.Entry(i + 1, rewardContainer, iconPrefab);
                    entries.Add(entry);
                }

                // The faction descriptions are passed through as given, so the account description
                // refers to the same objects.
                return new AccountProgressionDescription(entries, factions);
            }
        }

        private static partial class ModelToIntermediate
        {
            /// <summary>
            /// The loop starts at 1 so Initial is not written; an n-entry description yields n-1
            /// bundles, the mirror of the reading side, which adds Initial back.
            /// </summary>
            public static Blueprint ToBlueprint(
                Faction faction,
                FactionProgressionDescription description)
            {
                var bundles = new List<BundleSnapshot>(description.Entries.Count);
                for (var i = 1; i < description.Entries.Count; i++)
                    bundles.Add(ToBundle(description.Entries[i]));
                // The id comes from the same faction key map that reading uses, so a written
                // blueprint can be found again by the same faction; the tag set is empty.
                return new Blueprint(Keys.AccountProgression.FactionProgressionBlueprintId[faction], bundles, new HashSet<Tag>());
            }

            public static Blueprint ToBlueprint(AccountProgressionDescription description)
            {
                var bundles = new List<BundleSnapshot>(description.Entries.Count);
                for (var i = 1; i < description.Entries.Count; i++)
                    bundles.Add(ToBundle(description.Entries[i]));
                // Written under the fixed account id that both reading paths look up.
                return new Blueprint(Keys.AccountProgression.AccountProgressionBlueprintId, bundles, new HashSet<Tag>());
            }
        }

        private static class RawToModel
        {
            /// <summary>
            /// Resolves the rewards container id for one data row. When the row names no id, a
            /// container is generated and registered for that level, along with a deferred check
            /// that it later holds rewards. An id that is named must already exist in
            /// rewardsConfig.
            /// </summary>
            private static Validated<RewardsContainer, Error> ParseReward(
                Blueprint source,
                int level,
                BundleSnapshot bundle,
                RewardsIntermediateConfig rewardsConfig,
                DeferredValidation deferredValidation)
            {
                // A present but invalid id fails at once; an absent id is not an error and falls
                // through to the generated case.
                var rewardsContainerIdVal = bundle.ValidatedStringOpt(source, Keys.AccountProgression.RawConfig.RewardsContainerId);
                if (rewardsContainerIdVal.IsFail)
                    return Validated<RewardsContainer, Error>.Fail(rewardsContainerIdVal.Errors);

                if (!rewardsContainerIdVal.Model.TryGet(out var rewardsContainerId))
                {
                    // The generated id joins the blueprint id and the level, e.g. level 3 of
                    // blueprint X gives "X_generated_reward_3", so each row gets its own
                    // container.
                    rewardsContainerId = $"{source.Id.Value}_generated_reward_{level}";
                    rewardsConfig.RegisterNewRewardsContainer(rewardsContainerId);
                    // The lambda captures the id, source and level and runs only when
                    // DeferredValidation invokes it with a context; it reports an error if the
                    // generated container then holds no rewards.
                    deferredValidation.Register(ctx =>
                    {
                        if (ctx.Rewards.GetRewardsCount(rewardsContainerId) == 0)
                        {
                            return new[]
                            {
                                new Error(
                                    ValidationHelpers.Source(source),
                                    ValidationHelpers.Location(Keys.AccountProgression.RawConfig.RewardsContainerId),
                                    $"There is no rewards for level {level + 1}")
                            };
                        }

                        return Enumerable.Empty<Error>();
                    });
                }

                // A missing container gives an Error at the rewards container location that names
                // the id.
                if (!rewardsConfig.Contains(rewardsContainerId))
                    return new Error(ValidationHelpers.Source(source), ValidationHelpers.Location(Keys.AccountProgression.RawConfig.RewardsContainerId),
                        "Rewards container not found: " + rewardsContainerId);


                // The returned container carries only the id and an empty list of reward groups.
                IReadOnlyList<RewardsGroup> reward = new List<RewardsGroup>();

                return new RewardsContainer(rewardsContainerId, reward);
            }

            public static class Account
            {
                /// <summary>
                /// Parses every faction in Faction.All, then the account blueprint, and gathers
                /// errors from all of them before returning, so one call reports every missing or
                /// bad blueprint.
                /// </summary>
                public static Validated<AccountProgressionDescription, Error> Parse(
                    GameConfig rawGameConfig,
                    RewardsIntermediateConfig rewardsConfig,
                    DeferredValidation deferredValidation)
                {
                    List<Error> errors = null;

                    var factions = new Dictionary<Model.Faction, FactionProgressionDescription>(Model.Faction.All.Count);
                    foreach (var faction in Model.Faction.All)
                    {
                        var blueprintId = Keys.AccountProgression.FactionProgressionBlueprintId[faction];

                        var blueprintVal = rawGameConfig.Blueprints.FindById(blueprintId);
                        // A missing faction blueprint adds an error and skips that faction; the
                        // remaining factions are still parsed.
                        if (!blueprintVal.TryGet(out var blueprint))
                        {
                            errors ??= new List<Error>();
                            errors.Add(new Error(
                                "GameConfig",
                                "",
                                $"There is no {faction} progression config"));
                            continue;
                        }

                        // The faction's errors are appended to the shared list; the value is added
                        // even after a failure, but the errors check below then discards the whole
                        // result.
                        var entries = Faction.Parse(blueprint, rewardsConfig, deferredValidation).StripErrors(ref errors);
                        factions.Add(faction, entries);
                    }

                    // Initial comes first, so the data row at index i becomes level i + 1.
                    var globalEntries = new List<AccountProgressionDescription.Entry> { AccountProgressionDescription.Entry.Initial };
                    var blueprintOpt = rawGameConfig.Blueprints.FindById(Keys.AccountProgression.AccountProgressionBlueprintId);
                    if (!blueprintOpt.TryGet(out var globalBlueprint))
                    {
                        errors ??= new List<Error>();
                        errors.Add(new Error(
                            "GameConfig",
                            "",
                            $"There is no account progression config"));
                    }
                    else
                    {
                        for (var i = 0; i < globalBlueprint.DataList.Count; i++)
                        {
                            var globalEntry = ParseEntry(globalBlueprint.DataList[i], globalBlueprint, i + 1, rewardsConfig, deferredValidation).StripErrors(ref errors);
                            globalEntries.Add(globalEntry);
                        }
                    }

                    // Any error ends the parse here, before the count check, so globalBlueprint is
                    // only used below when it was found.
                    if (errors != null)
                        return errors;

                    // Each faction contributes its entry count minus Initial, and the account
                    // needs exactly that many levels; factions with 5 and 7 data rows (6 and 8
                    // entries) require 12 account rows.
                    var expectedGlobalEntriesCount = factions.Values.Sum(b => b.Entries.Count - 1);
                    var globalEntriesCount = globalEntries.Count - 1;
                    if (globalEntriesCount != expectedGlobalEntriesCount)
                    {
                        return new Error(ValidationHelpers.Source(globalBlueprint), "", $"Account levels count ({globalEntriesCount}) should be equal to sum of faction levels count ({expectedGlobalEntriesCount})");
                    }

                    return new AccountProgressionDescription(globalEntries, factions);
                }

                /// <summary>
                /// Reward and icon are both parsed before the errors check, so a row with both
                /// fields bad reports both errors.
                /// </summary>
                private static Validated<AccountProgressionDescription.Entry, Error> ParseEntry(
                    BundleSnapshot bundle,
                    Blueprint source,
                    int level,
                    RewardsIntermediateConfig rewardsConfig,
                    DeferredValidation deferredValidation)
                {
                    List<Error> errors = null;

                    var reward = ParseReward(source, level, bundle, rewardsConfig, deferredValidation).StripErrors(ref errors);
                    var iconPrefab = bundle.ValidatedStringOpt(source, Keys.AccountProgression.RawConfig.IconPrefab).StripErrors(ref errors);

                    if (errors != null)
                        return errors;

                    return new AccountProgressionDescription.Entry(level, reward, iconPrefab);
                }
            }

            public static class Faction
            {
                /// <summary>
                /// Wraps ParseEntries, turning its level list into a FactionProgressionDescription
                /// or passing its errors on.
                /// </summary>
                public static Validated<FactionProgressionDescription, Error> Parse(
                    Blueprint blueprint,
                    RewardsIntermediateConfig rewardsConfig,
                    DeferredValidation deferredValidation)
                {
                    List<Error> errors = null;

                    var entries = ParseEntries(blueprint, rewardsConfig, deferredValidation).StripErrors(ref errors);

                    if (errors != null)
                        return errors;

                    return new FactionProgressionDescription(entries);
                }

                private static Validated<IReadOnlyList<FactionProgressionDescription.Entry>, Error> ParseEntries(
                    Blueprint blueprint,
                    RewardsIntermediateConfig rewardsConfig,
                    DeferredValidation deferredValidation)
                {
                    List<Error> errors = null;

                    // Initial is inserted first, so data row i becomes level i + 1, matching the
                    // numbering used on the account side.
                    var levels = new List<FactionProgressionDescription.Entry>(blueprint.DataList.Count) { FactionProgressionDescription.Entry.Initial };

                    for (var i = 0; i < blueprint.DataList.Count; i++)
                    {
                        var entry = ParseEntry(blueprint, i + 1, blueprint.DataList[i], rewardsConfig, deferredValidation).StripErrors(ref errors);
                        levels.Add(entry);
                    }

                    // The exp ordering checks below run only once every row has parsed without
                    // errors.
                    if (errors != null)
                        return Validated<IReadOnlyList<FactionProgressionDescription.Entry>, Error>.Fail(errors);

                    // Starts at 1, so the first data row is compared against Initial; exp must
                    // strictly rise. For example 100, 250, 400 passes, 100, 100 fails as a
                    // duplicate and 250, 100 as unordered. Only the first violation is returned.
                    for (var i = 1; i < levels.Count; i++)
                    {
                        if (levels[i].Exp == levels[i - 1].Exp)
                            return new Error(ValidationHelpers.Source(blueprint), ValidationHelpers.Location(Keys.AccountProgression.RawConfig.Exp), "Duplicate value: " + levels[i].Exp);
                        if (levels[i].Exp < levels[i - 1].Exp)
                            return new Error(ValidationHelpers.Source(blueprint), ValidationHelpers.Location(Keys.AccountProgression.RawConfig.Exp), "Levels must be ordered by exp");
                    }

                    return levels;
                }

                private static Validated<FactionProgressionDescription.Entry, Error> ParseEntry(
                    Blueprint source,
                    int level,
                    BundleSnapshot bundle,
                    RewardsIntermediateConfig rewardsConfig,
                    DeferredValidation deferredValidation)
                {
                    List<Error> errors = null;

                    // Exp is required, while the icon prefab below is optional; all three fields
                    // are parsed before the errors check, so every bad field in the row is
                    // reported together.
                    var exp = bundle.ValidatedInt(source, Keys.AccountProgression.RawConfig.Exp, 1).StripErrors(ref errors);
                    var reward = ParseReward(source, level, bundle, rewardsConfig, deferredValidation).StripErrors(ref errors);
                    var iconPrefab = bundle.ValidatedStringOpt(source, Keys.AccountProgression.RawConfig.IconPrefab).StripErrors(ref errors);

                    if (errors != null)
                        return errors;

                    return new FactionProgressionDescription.Entry(level, exp, reward, iconPrefab);
                }
            }
        }
    }
}
