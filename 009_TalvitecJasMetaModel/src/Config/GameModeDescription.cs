/*
 * Converts game mode unlock settings between three forms: raw blueprints, a dictionary from each
 * GameMode to its Requirements, and intermediate blueprints. The raw path validates each mode's
 * requirements and gathers every error before failing. For modes whose requirements are not empty,
 * it also registers a deferred step that links them to rewards. The intermediate paths go both
 * ways with one blueprint per mode, identified by the mode's Code, so ModelToIntermediate output
 * is what IntermediateToModel reads back.
 */
using Talvitec.Jas.Meta.Model.Rewards;
using Talvitec.Jas.Meta.Model.Unlocks;
using Talvitec.Jas.Meta.Model.Unlocks.Config;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using System.Collections.Generic;
using System.Linq;

namespace Talvitec.Jas.Meta.Model.Config
{
    /// <summary>
    /// Carries one game mode's unlock Requirements and exposes them through IUnlockDescription.
    /// </summary>
    public class GameModeDescription : IUnlockDescription
    {
        public GameModeDescription(
            Requirements requirements
        ){
            this.Requirements = requirements;
        }
        
        public Requirements Requirements { get; }
        
        public static Validated<IReadOnlyDictionary<GameMode, GameModeDescription>, Error> FromRawConfig(GameConfig config, DeferredValidation deferredValidation) =>
            RawToModel.FromRawConfig(config, deferredValidation);
        
        public static IReadOnlyDictionary<GameMode, GameModeDescription> FromIntermediateConfig(GameConfig config) => 
            IntermediateToModel.Convert(config);
        
        public static IReadOnlyList<Blueprint> ToIntermediateConfig(IReadOnlyDictionary<GameMode, GameModeDescription> gameModes) =>
            ModelToIntermediate.Convert(gameModes);

        
        static class RawToModel
        {
            public static Validated<IReadOnlyDictionary<GameMode, GameModeDescription>, Error> FromRawConfig(GameConfig config, DeferredValidation deferredValidation)
            {
                List<Error> errors = null;
                
                Dictionary<GameMode, GameModeDescription> results = new Dictionary<GameMode, GameModeDescription>(GameMode.All.Count);
                
                foreach (GameMode gameMode in GameMode.All)
                {
                    // A mode with no blueprint is left out of the result entirely, unlike
                    // IntermediateToModel, which gives it empty requirements.
                    if (!config.Blueprints.FindById(BlueprintId.ValueOf(gameMode.Code)).TryGet(out Blueprint blueprint))
                        continue;

                    // errors starts null and the check below treats a non-null list as failure, so
                    // StripErrors is what records a mode's errors there; the loop keeps going so
                    // every mode's problems are reported together.
                    results[gameMode] = Parse(blueprint, deferredValidation)
                        .StripErrors(ref errors);
                }

                // On any error the partially filled dictionary is dropped; otherwise the
                // dictionary converts implicitly into a successful Validated.
                return errors != null ? 
                    Validated<IReadOnlyDictionary<GameMode, GameModeDescription>, Error>.Fail(errors) : 
                    results;
            }
            
            static Validated<GameModeDescription, Error> Parse(Blueprint blueprint, DeferredValidation deferredValidation)
            {
                // Requirements are read from the blueprint's own Data, with the blueprint and
                // deferredValidation also passed in.
                Validated<Requirements, Error> requirementsValidation = RequirementsConfig.ExtractFromRawConfig(blueprint.Data, blueprint, deferredValidation);
                if (requirementsValidation.IsFail)
                    return Validated<GameModeDescription, Error>.Fail(requirementsValidation.Errors);
                Requirements requirements = requirementsValidation.Model;
                
                // Linking is deferred: the rewards and account progression come from ctx only when
                // the registered callback is run, and a mode with empty requirements registers
                // nothing.
                if(!requirements.IsEmpty)
                    deferredValidation.Register(ctx =>
                    {
                        UnlocksToRewardsLinker.Link(
                            RewardThingCategory.GameModeUnlock
                            , blueprint.Id
                            , requirements
                            , ctx.Rewards
                            , ctx.AccountProgression);
                        // The link step adds no validation errors of its own here.
                        return Enumerable.Empty<Error>();
                    });
                
                return new GameModeDescription(requirements);
            }
        }

        static class ModelToIntermediate
        {
            public static IReadOnlyList<Blueprint> Convert(IReadOnlyDictionary<GameMode, GameModeDescription> gameModes)
            {
                List<Blueprint> blueprints = 
                    new List<Blueprint>(gameModes.Count);

                
                foreach (KeyValuePair<GameMode, GameModeDescription> pair in gameModes)
                {
                    Bundle bundle = new Bundle();
                    // RequirementsConfig writes the requirements into the fresh bundle, whose
                    // snapshot becomes the blueprint data; the tag set is left empty.
                    RequirementsConfig.EnrichIntermediateConfig(bundle, pair.Value.Requirements);
                    
                    Blueprint blueprint = new Blueprint(
                        BlueprintId.ValueOf(pair.Key.Code),
                        bundle.CreateSnapshot(),
                        new HashSet<Tag>()
                    );
                    blueprints.Add(blueprint);
                }

                return blueprints;
            }
        }

        
        static class IntermediateToModel
        {
            public static IReadOnlyDictionary<GameMode, GameModeDescription> Convert(GameConfig config)
            {
                Dictionary<GameMode, GameModeDescription> results = new Dictionary<GameMode, GameModeDescription>(GameMode.All.Count);

                foreach (GameMode gameMode in GameMode.All)
                {
                    if (!config.Blueprints.FindById(BlueprintId.ValueOf(gameMode.Code)).TryGet(out Blueprint blueprint))
                    {
                        // A missing blueprint still yields an entry with Requirements.Empty, so
                        // the result covers every mode in GameMode.All.
                        results[gameMode] = new GameModeDescription(Requirements.Empty);
                        continue;
                    }
                    
                    Requirements requirements = RequirementsConfig.ExtractFromEnrichedIntermediateConfig(blueprint, blueprint.Data);

                    results[gameMode] = new GameModeDescription(requirements);
                }

                return results;
            }
        }
    }
}
