/*
 * Turns the raw game config parts into one processed GameConfig, or into a list of errors. The
 * parts are merged, and then each section parser runs against the merged config, adding its errors
 * to a shared list that starts as null. At fixed checkpoints, a non-null list ends the build.
 * After that come quest script checks, the registered deferred checks, the IAP and predefined drop
 * team parsing, and the SKU and subscription checks. Once everything passes, parsed and
 * re-serialized blueprints are gathered first. Then every source blueprint whose id was not marked
 * in the shared removal set is appended, so rewritten blueprints replace their raw originals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talvitec.Jas.Meta.Model.Abilities;
using Talvitec.Jas.Meta.Model.Characters;
using Talvitec.Jas.Meta.Model.DropTeams;
using Talvitec.Jas.Meta.Model.DropTeams.Parsing;
using Talvitec.Jas.Meta.Model.GameModes;
using Talvitec.Jas.Meta.Model.Maps;
using Talvitec.Jas.Meta.Model.Leagues;
using Talvitec.Jas.Meta.Model.Progressions;
using Talvitec.Jas.Meta.Model.Progressions.Config;
using Talvitec.Jas.Meta.Model.Purchases;
using Talvitec.Jas.Meta.Model.Quests;
using Talvitec.Jas.Meta.Model.Quests.Parsing;
using Talvitec.Jas.Meta.Model.Rewards;
using Talvitec.Jas.Meta.Model.Shops;
using Talvitec.Jas.Meta.Model.Shops.LootBox;
using Talvitec.Jas.Meta.Model.Shops.LootBox.Config;
using Talvitec.Jas.Meta.Model.Subscriptions;
using Talvitec.Jas.Meta.Model.Subscriptions.Config;
using Talvitec.Jas.Meta.Model.Tutorial;
using Talvitec.Jas.Meta.Model.Unlocks;
using Talvitec.Jas.Meta.Model.Utils;
using Talvitec.Jas.Meta.Model.WeeklyCalendar;
using Talvitec.Jas.Meta.Model.WeeklyCalendar.Config;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Description = Talvitec.Jas.Meta.Model.Shops.UpgradeTokensShopResetLimits.Description;
using Keys = Talvitec.Jas.Meta.Model.Shops.UpgradeTokensShopResetLimits.Keys;
using LootBoxConfig = Talvitec.Jas.Meta.Model.Shops.LootBox.Config.LootBoxShopConfig;


namespace Talvitec.Jas.Meta.Model.Config.Parsers
{
    public partial class JasGameConfigParser : IGameConfigBuilder
    {
        public Validated<GameConfigWithParts, Error> CreateGameConfig(
            IScriptEngine scriptEngine,
            IReadOnlyCollection<ModelDataSource<GameConfigPart>> gameConfigParts)
        {
            // A null list means no failure so far, so the checkpoints below test for null rather
            // than for an empty list.
            List<Error> errors = null;
            try
            {
                var bundledConfig = GameConfig.FromParts(gameConfigParts.Select(b => b.Model));

                // Filled by the schedule, currency shop and predefined drop team parsers and by
                // the final assembly loop. At the end, any source blueprint with an id in this set
                // is left out of the output.
                var blueprintsToRemoveFromSource = new HashSet<BlueprintId>();
                // Parsers register checks here that need data parsed later. They run only once
                // rewards, progression and weapons all exist.
                var deferredValidation = new DeferredValidation();

                var characterDescriptions =
                    CharacterDescriptionsParser.Parse(bundledConfig, deferredValidation);
                
                var weaponDescriptions =
                    Weapons.WeaponDescriptionParser.Build(bundledConfig, deferredValidation);

                // Errors from both are gathered after both have parsed, so character and weapon
                // problems are reported together.
                characterDescriptions.CollectErrorsTo(ref errors);
                weaponDescriptions.CollectErrorsTo(ref errors);

                var upgradeTokensShopScheduleParseResult =
                    Shops.UpgradeTokensShopScheduleParser.Parse(bundledConfig, blueprintsToRemoveFromSource);

                var upgradeTokensShopResetLimitsDescription = CreateUpgradeTokensShopResetLimitsDescription(bundledConfig);
                upgradeTokensShopScheduleParseResult.CollectErrorsTo(ref errors);
                upgradeTokensShopResetLimitsDescription.CollectErrorsTo(ref errors);

                var abilityDescriptions = FactionAbilityDescriptionsParser.Parse(bundledConfig);
                abilityDescriptions.CollectErrorsTo(ref errors);

                var mapsDescriptions = MapsParser.Parse(bundledConfig);
                mapsDescriptions.CollectErrorsTo(ref errors);
                
                var gameModes =
                    GameModeDescription.FromRawConfig(bundledConfig, deferredValidation).StripErrors(ref errors);
                
                var rewardsConfig =
                    RewardsIntermediateConfig
                        .From(bundledConfig)
                        .StripErrors(ref errors);

                var progressionDescription =
                    AccountProgressionConfig
                        .ExtractFromRawConfig(bundledConfig, rewardsConfig, deferredValidation)
                        .StripErrors(ref errors);

                var quests =
                    QuestsConfigFromRaw
                        .Parse(bundledConfig, rewardsConfig)
                        .StripErrors(ref errors);

                var leagues = LeaguesConfigParser.Parse(bundledConfig, rewardsConfig)
                    .StripErrors(ref errors);
                var dropTeams = DropTeamsConfigFromRaw.Parse(bundledConfig, deferredValidation)
                    .StripErrors(ref errors);

                var coinsShop = Shops.CurrencyShopImpl.CurrencyShopParser
                    .Parse(bundledConfig, rewardsConfig, blueprintsToRemoveFromSource)
                    .StripErrors(ref errors);
                var matchmakingSettings = MatchmakingSettings.ToInternal(bundledConfig).StripErrors(ref errors);
                var commonSettings = TypedCommonSettings.Parse(bundledConfig).StripErrors(ref errors);
                // The boolean records whether the subscription collection parsed, and the parsed
                // collection comes back through the out variable.
                var subscriptionsOk =
                    SubscriptionsCollectionParser.Parse(bundledConfig).StripErrors(ref errors, out var subscriptions);

                // Null when the subscription collection did not parse. The code below reads it
                // without a null check.
                var subscriptionsShop = subscriptionsOk
                    ? SubscriptionsShopParser.Parse(bundledConfig, subscriptions).StripErrors(ref errors)
                    : null;

                // First checkpoint: everything parsed above is checked before the calendar, loot
                // box, tutorial and settings validation runs.
                if (errors != null)
                {
                    return errors;
                }

                var weeklyCalendars = WeeklyCalendarConfig.Parse(bundledConfig, rewardsConfig)
                    .StripErrors(ref errors);
                
                var lootBoxShopDescription = LootBoxConfig.RawToModel(bundledConfig, rewardsConfig)
                    .StripErrors(ref errors);
                
                // Only the errors are used, because the parsed tutorial settings are discarded and
                // this call serves purely as validation against the parsed characters and weapons.
                TutorialSettings.Parse(bundledConfig, characterDescriptions.Model, weaponDescriptions.Model)
                    .StripErrors(ref errors);

                // Also validation only. The created settings are dropped and only their errors
                // count.
                CommonSettings.CreateWithValidation(
                    bundledConfig,
                    b => TdmConfigExtensions.TdmTransformers(b))
                    .CollectErrorsTo(ref errors);
                if (errors != null)
                {
                    return errors;
                }

                // Quest scripts are checked with the script engine against the parsed weapons and
                // characters. Any error returns a failure made of just those errors.
                var quests2Errors =
                    QuestScriptsValidation.Validate(quests.Quests, scriptEngine, weaponDescriptions.Model, characterDescriptions.Model);
                if (quests2Errors.Count > 0)
                {
                    return Validated<GameConfigWithParts, Error>.Fail(quests2Errors);
                }

                var deferredValidationOk = deferredValidation.Execute(
                    new DeferredValidationContext(
                        rewardsConfig,
                        progressionDescription,
                        weaponDescriptions.Model));
                
                // A null or empty result from the deferred checks counts as success.
                if (deferredValidationOk != null && deferredValidationOk.Count > 0)
                {
                    return Validated<GameConfigWithParts, Error>.Fail(deferredValidationOk);
                }

                var iaps =
                    IapProductsParser
                        .Parse(bundledConfig, rewardsConfig);
                // CollectErrorsTo returns true when it added errors, so the method returns right
                // after the first failing section here.
                if (iaps.CollectErrorsTo(ref errors))
                {
                    return errors;
                }
                
                var predefinedDropTeamsDescription = PredefinedDropTeamsParser
                    .Parse(bundledConfig, characterDescriptions.Model, weaponDescriptions.Model,
                        blueprintsToRemoveFromSource);
                
                if (predefinedDropTeamsDescription.CollectErrorsTo(ref errors))
                {
                    return errors;
                }

                // Both checks below append to the same error list and return false on any failure.
                if (!CheckSkuUniqueness(ref errors, subscriptionsShop, iaps.Model))
                {
                    return errors;
                }
                
                if (!CheckSubscriptions(ref errors, subscriptions, weeklyCalendars))
                {
                    return errors;
                }

                // Collects the blueprints of the processed config in order. Generated and parsed
                // blueprints come first, and the remaining source blueprints come last.
                var static_configs = new List<Blueprint>();
                static_configs.AddRange(abilityDescriptions.Model);

                static_configs.AddRange(predefinedDropTeamsDescription.Model);
                
                static_configs.Add(upgradeTokensShopScheduleParseResult.Model);
                static_configs.Add(coinsShop);

                var questsBlueprints = QuestsConfigToIntermediate.Transform(quests);
                var dropTeamsBlueprints = DropTeamsConfigToIntermediate.Transform(dropTeams);
                var weeklyCalendarsBlueprints = WeeklyCalendarConfig.Serialize(weeklyCalendars);
                var subscriptionsShopBlueprint = SubscriptionsShopSerializer.Serialize(subscriptionsShop);
                
                // Every blueprint from these conversions is added and its id is marked, so the raw
                // blueprint with the same id is not copied again at the end.
                foreach (var configBlueprint in AccountProgressionConfig.ConvertToIntermediateConfig(progressionDescription)
                             .Concat(GameModeDescription.ToIntermediateConfig(gameModes))
                             .Concat(characterDescriptions.Model)
                             .Concat(weaponDescriptions.Model)
                             .Concat(mapsDescriptions.Model)
                             .Concat(rewardsConfig.GetBlueprints())
                             .Concat(leagues)
                             .Concat(questsBlueprints)
                             .Concat(dropTeamsBlueprints)
                             .Concat(weeklyCalendarsBlueprints)
                             .Concat(subscriptionsShopBlueprint))
                {
                    static_configs.Add(configBlueprint);
                    blueprintsToRemoveFromSource.Add(configBlueprint.Id);
                }

                static_configs.AddRange(matchmakingSettings);
                static_configs.AddRange(commonSettings);
                static_configs.AddRange(LootBoxConfig.ModelToInternal(lootBoxShopDescription));
                // The loot box description is rebuilt just above, so its raw blueprint is excluded
                // from the source copy.
                blueprintsToRemoveFromSource.Add(Shops.LootBox.Config.Keys.DescriptionBlueprintId);
                
                static_configs.AddRange(SubscriptionsCollectionSerializer.Serialize(subscriptions));

                // Raw subscription blueprints, found by tag, and every id known to the rewards
                // config are also excluded from the copy.
                CollectionCompanion.CopyTo(
                    bundledConfig.Blueprints.FindByTag(SubscriptionsCollectionKeys.Raw.BlueprintTag)
                        .Select(b => b.Id),
                    blueprintsToRemoveFromSource);
                CollectionCompanion.CopyTo(rewardsConfig.AllIds, blueprintsToRemoveFromSource);

                // Any source blueprint not replaced or consumed above passes through unchanged.
                static_configs.AddRange(bundledConfig.Blueprints
                    .Where(blueprint => !blueprintsToRemoveFromSource.Contains(blueprint.Id)));

                var processedConfig = new GameConfig(new BlueprintsCollection(static_configs));

                return new GameConfigWithParts(processedConfig, gameConfigParts);
            }
            catch (Exception e)
            {
                // An exception in any step becomes one more error appended to those already
                // collected. The message is the full exception text, so earlier failures are still
                // reported.
                if (errors == null)
                {
                    errors = new List<Error>();
                }
                errors.Add(new Error("GameConfig", "Parser", e.ToString()));
                return errors;
            }
        }

        /// <summary>
        /// Wraps Materialize so that a throw becomes a validation error pointing at the reset
        /// limits source blueprint. The exception details themselves are not kept.
        /// </summary>
        private static Validated<Description, Talvitec.Meta.Engine.Core.Engine.Model.Error> CreateUpgradeTokensShopResetLimitsDescription(GameConfig source)
        {
            try
            {
                return Description.Materialize(source);
            }
            catch (Exception)
            {
                return new Talvitec.Meta.Engine.Core.Engine.Model.Error(
                    ValidationHelpers.Source(UpgradeTokensShopResetLimits.Keys.Config.SourceBlueprintId), 
                    ValidationHelpers.Source(UpgradeTokensShopResetLimits.Keys.Config.SourceBlueprintId),
                    "Upgrade shop reset limits configuration contains errors, check it please.");
            }
        }
        
        

        /// <summary>
        /// IAP blueprint ids and subscription shop SKUs share one set, so duplicates within either
        /// list and across the two are all caught. The comparison ignores case under the invariant
        /// culture, so "Gem_Pack" and "gem_pack" collide. Every repeat after the first occurrence
        /// adds its own error, and the scan runs to the end instead of stopping early.
        /// </summary>
        private static bool CheckSkuUniqueness(ref List<Error> errors, SubscriptionsShop subscriptionsShop, List<Blueprint> iaps)
        {
            var skus = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);
            var res = true;
            foreach (var iap in iaps)
            {
                var sku = iap.Id.Value;
                if(!skus.Add(sku))
                {
                    res = false;
                    errors ??= new List<Error>();
                    errors.Add( new Error("", "", $"Sku already in use: {sku}"));
                }
            }

            // SubscriptionsShop is read without a null check, so this needs a parsed subscriptions
            // shop.
            foreach (var entry in subscriptionsShop.Entries)
            {
                var sku = entry.Sku;
                if(!skus.Add(sku))
                {
                    res = false;
                    errors ??= new List<Error>();
                    errors.Add( new Error("", "", $"Sku already in use: {sku}"));
                }
            }

            return res;
        }
    }
}
