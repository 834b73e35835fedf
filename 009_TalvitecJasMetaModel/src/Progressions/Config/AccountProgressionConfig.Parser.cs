/*
 * Entry points that move account progression data between three forms: raw config validated into a
 * model, intermediate config read into a model, and a model written back out as blueprints. Each
 * one delegates to the private nested helpers of the same partial class. The raw path returns the
 * collected errors in place of a model, while the intermediate path reads fields directly and
 * reports nothing.
 */
using System;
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
        public static AccountProgressionDescription ExtractFromIntermediateConfig(GameConfig config, RewardsCollection rewards)
        {
            var factions = new Dictionary<Faction, FactionProgressionDescription>(
                Keys.AccountProgression.FactionProgressionBlueprintId.Count);

            // One blueprint is read per entry in this key map, so the set of factions comes from
            // the map rather than from Faction.All.
            foreach (var pair in Keys.AccountProgression.FactionProgressionBlueprintId)
            {
                var faction = config.Blueprints.GetById(pair.Value);
                factions[pair.Key] = IntermediateToModel.ToFactionDescription(faction, rewards);
            }

            var account = config.Blueprints.GetById(Keys.AccountProgression.AccountProgressionBlueprintId);
            return IntermediateToModel.ToAccountDescription(account, factions, rewards);
        }

        public static IEnumerable<Blueprint> ConvertToIntermediateConfig(AccountProgressionDescription accountProgressionDescription)
        {
            // The account blueprint is yielded first, then one per faction in the dictionary's
            // enumeration order; nothing is built until the caller enumerates.
            yield return ModelToIntermediate.ToBlueprint(accountProgressionDescription);

            foreach (var pair in accountProgressionDescription.Factions)
            {
                yield return ModelToIntermediate.ToBlueprint(pair.Key, pair.Value);
            }
        }

        public static Validated<AccountProgressionDescription, Error> ExtractFromRawConfig(GameConfig config, RewardsIntermediateConfig rewardsConfig, DeferredValidation deferredValidation)
        {
            // A null config yields the default Validated value rather than an error list.
            if (config == null) return default;

            List<Error> errors = null;
            // errors stays null unless parsing reported errors; when it is set, those errors are
            // returned in place of the model.
            var strippedConfig = RawToModel.Account.Parse(config, rewardsConfig, deferredValidation).StripErrors(ref errors);
            if (errors != null)
                return errors;

            return strippedConfig;
        }
    }
}
