/*
 * Validates the raw "leagues" blueprint from the game config and repackages it as a new blueprint
 * whose bundle holds a LeaguesConfigDto under LeaguesConfigKeys.LeaguesData. Each data row becomes
 * one division. Errors from every row and from the unlock level are gathered and returned together
 * rather than stopping at the first one. A missing leagues blueprint is not an error and yields
 * None, while any error yields only the error list.
 */
using System.Collections.Generic;

using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Meta.Model.Rewards;
using Talvitec.Jas.Meta.Model.Utils;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Leagues
{
    public static class LeaguesConfigParser
    {
        public static readonly BundleKey LeagueKey               = "League";
        public static readonly BundleKey DivisionKey             = "Division";
        public static readonly BundleKey MarksKey                = "Marks";
        public static readonly BundleKey MarksPerWinKey          = "MarksPerWin";
        public static readonly BundleKey MarksPerLoseKey         = "MarksPerLose";
        public static readonly BundleKey MarksPerDrawKey         = "MarksPerDraw";
        public static readonly BundleKey RewardsKey              = "Rewards";
        public static readonly BundleKey NameKey                 = "NameKey";
        public static readonly BundleKey UnlockFactionLevelKey   = "UnlockFactionLevel";

        public static Validated<
                Maybe<Blueprint>,
                Error> Parse(GameConfig source,
                             RewardsIntermediateConfig rewardsConfig)
        {
            // Returning a successful None here makes the leagues blueprint optional in the game
            // config.
            if (!source.Blueprints.TryGetById(LeaguesConfigKeys.LeaguesBlueprintId,
                                              out var leaguesBlueprint)) {
                return Maybe<Blueprint>.None;
            }

            // Stays null while nothing has failed; the check after parsing relies on null meaning
            // success.
            List<Error> errors = null;

            var queueDtoList = new List<LeaguesConfigDto.Division>();

            // The flag is cleared after the first row whether or not that row parsed, so the
            // no-rewards exemption belongs only to the row at position zero in DataList.
            bool isFirstDivision = true;

            foreach (var data in leaguesBlueprint.DataList) {
                var divisionConfig = ParseLeagueDivision(leaguesBlueprint,
                                                         data,
                                                         rewardsConfig,
                                                         isFirstDivision);

                isFirstDivision = false;

                // A failed row is skipped and the loop goes on, so a single pass reports the
                // problems in every row.
                if (divisionConfig.CollectErrorsTo(ref errors)) {
                    continue;
                }

                queueDtoList.Add(divisionConfig.Model);
            }

            // Read from the blueprint's top-level Data rather than from a row, with 0 and null
            // passed as its bounds.
            int unlockFactionLevel = leaguesBlueprint.Data.ValidatedInt(
                leaguesBlueprint,
                UnlockFactionLevelKey,
                0,
                null).StripErrors(ref errors);
            
            // Row errors and the unlock level error are returned together here.
            if (errors != null) {
                return errors;
            }

            var dto = new LeaguesConfigDto {
                UnlockFactionLevel = unlockFactionLevel,
                Divisions   = queueDtoList.ToArray()
            };
            
            // Wrapping the DTO in a bundle snapshot lets the new Blueprint carry it under
            // LeaguesData, with no tags.
            var bundle = new Bundle()
                         .SetDto(LeaguesConfigKeys.LeaguesData, dto);

            var bundleSnapshot = bundle.CreateSnapshot();

            var blueprint =
                new Blueprint(LeaguesConfigKeys.LeaguesBlueprintId, bundleSnapshot, Tags.Empty);

            return Maybe.Some(blueprint);
        }

        /// <summary>
        /// Each Join validates one field and binds it to an out variable, and the Produce lambda
        /// reads those bound values directly.
        /// </summary>
        private static Validated<LeaguesConfigDto.Division, Error> ParseLeagueDivision(Blueprint blueprint,
                                                                                       BundleSnapshot data,
                                                                                       RewardsIntermediateConfig rewardsConfig,
                                                                                       bool isFirstDivision)
        {
            // League, Division and NameKey must be non-empty strings. Marks is required and is
            // passed the bounds 2 and 10. Win, lose and draw marks are optional and unbounded, and
            // Rewards is an optional string.
            return Validation.Join(data.ValidatedNotEmptyString(blueprint, LeagueKey),
                                   out var leagueId
                         )
                         .Join(data.ValidatedNotEmptyString(blueprint, DivisionKey),
                               out var divisionId
                         )
                         .Join(data.ValidatedInt(blueprint, MarksKey, 2, 10),
                               out var marks
                         )
                         .Join(data.ValidatedIntOpt(blueprint, MarksPerWinKey, null, null),
                               out var marksPerWinOpt
                         )
                         .Join(data.ValidatedIntOpt(blueprint, MarksPerLoseKey, null, null),
                               out var marksPerLoseOpt
                         )
                         .Join(data.ValidatedIntOpt(blueprint, MarksPerDrawKey, null, null),
                               out var marksPerDrawOpt
                         )
                         .Join(data.ValidatedStringOpt(blueprint, RewardsKey),
                               out var rewardsOpt
                         )
                         .Join(data.ValidatedNotEmptyString(blueprint, NameKey),
                               out var nameKey)
                         .Produce<LeaguesConfigDto.Division>(() => {
                                      // A Rewards id that is present but unknown to rewardsConfig
                                      // is an error even for the first division.
                                      if (rewardsOpt.TryGet(out var rewardsId)
                                          && !rewardsConfig.Contains(rewardsId)) {
                                          return new Error(blueprint.Source(),
                                                           ValidationHelpers.Location(RewardsKey),
                                                           $"Rewards container not exists: {rewardsId}");
                                      }

                                      // Only the first row may leave Rewards out; for example,
                                      // every later row without Rewards produces this error.
                                      if (!rewardsOpt.HasValue
                                          && !isFirstDivision) {
                                          string msg = $"Only first division can be configured without rewards "
                                                     + $"(league={leagueId},division={divisionId})";

                                          return new Error(blueprint.Source(),
                                                           ValidationHelpers.Location(RewardsKey), msg);
                                      }

                                      // When Rewards is absent, RewardsContainerId receives
                                      // whatever TryGet left in rewardsId.
                                      var divisionConfig = new LeaguesConfigDto.Division {
                                          LeagueId = leagueId,
                                          DivisionId = divisionId,
                                          MarksCount = marks,
                                          RewardsContainerId = rewardsId,
                                          LocalizationKeyForName = nameKey
                                      };

                                      // Each per-result marks key that is absent leaves its int
                                      // default of 0 in the DTO.
                                      marksPerWinOpt.Just(
                                          marksPerWin =>
                                              divisionConfig.MarksPerWin = marksPerWin);

                                      marksPerLoseOpt.Just(
                                          marksPerLose =>
                                              divisionConfig.MarksPerLose = marksPerLose);
                                      
                                      marksPerDrawOpt.Just(
                                          marksPerDraw =>
                                              divisionConfig.MarksPerDraw = marksPerDraw);

                                      return divisionConfig;
                                  }
                         );
        }
    }
}
