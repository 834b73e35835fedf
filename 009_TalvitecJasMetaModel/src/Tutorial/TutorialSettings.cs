/*
 * Tutorial configuration read from the blueprint with id "Tutorial" in the game config. It holds a
 * drop team name, an optional BotsOnlyBattles integer, a matchmaking wait time, and optional
 * weapon and character blueprint ids. Parse validates every field and gathers all errors rather
 * than stopping at the first one, and it checks the weapon and character ids against the supplied
 * lists. LoadFrom reads the same keys without validation. Both give the wait time a 3-second
 * default when its key is absent.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Error = Talvitec.Meta.Engine.Core.Engine.Model.Error;

namespace Talvitec.Jas.Meta.Model.Tutorial
{
    public sealed class TutorialSettings
    {
        private static readonly BlueprintId                          TutorialBlueprintId                 = BlueprintId.ValueOf("Tutorial");
        private static readonly BundleKey                            TutorialDropTeamKey                 = "dropteam";
        private static readonly BundleKey                            TutorialBotsOnlyBattles             = "BotsOnlyBattles";
        private static readonly BundleKey                            TutorialBotsOnlyBattlesMmTime       = "BotsOnlyBattlesMmTime";
        /// <summary>
        /// Seconds, used when the BotsOnlyBattlesMmTime key is absent.
        /// </summary>
        private static readonly int                                  TutorialBotsOnlyBattlesMmTimeDefaultValue = 3;
        private static readonly BundleKey                            MetaTutorialWeaponKey               = "MetaTutorialWeapon";
        private static readonly BundleKey                            MetaTutorialCharacterKey            = "MetaTutorialCharacter";

        public readonly string                 DropTeamName;
        public readonly Maybe<int>             BotsOnlyBattles;
        public readonly TimeSpan               BotsOnlyBattlesMmWaitTime;
        public readonly Maybe<BlueprintId>     MetaTutorialWeapon;
        public readonly Maybe<BlueprintId>     MetaTutorialCharacter;

        internal static
            Validated<TutorialSettings, Error> Parse(
                GameConfig                             rawGameConfig,
                IReadOnlyList<Blueprint>               characters,
                IReadOnlyList<Blueprint>               weapons)
        {
            var mbTutorialBlueprint = rawGameConfig.Blueprints.FindById(TutorialBlueprintId);

            if (!mbTutorialBlueprint.TryGet(out var tutorialBlueprint))
            {
                // A missing tutorial blueprint is returned as a single error before any field is
                // read. The Error converts implicitly to the Validated result.
                return new Error(string.Empty, $"Blueprint(id={TutorialBlueprintId.Value})", $"There is no tutorial settings");
            }

            // StripErrors adds each failure to this list, and every field is checked before the
            // list is inspected, so one Parse call reports every problem together.
            List<Error> errors = default;

            var dropTeamName = ValidationHelpers.ValidatedNotEmptyString(tutorialBlueprint, TutorialDropTeamKey).StripErrors(ref errors);
            var botsOnlyBattles = ValidationHelpers.ValidatedIntOpt(tutorialBlueprint, TutorialBotsOnlyBattles).StripErrors(ref errors);
            var botsOnlyBattlesMmTime = ValidationHelpers.ValidatedIntOpt(tutorialBlueprint, TutorialBotsOnlyBattlesMmTime).StripErrors(ref errors);
            // The weapon key is resolved only against the supplied weapons list. The optional
            // blueprint is then reduced to its id, so an absent key gives None.
            var mbMetaTutorialWeaponBp = ValidationHelpers
                .ValidatedBlueprintOpt(
                    tutorialBlueprint,
                    new BlueprintsCollection(weapons),
                    MetaTutorialWeaponKey
                )
                .StripErrors(ref errors);
            var metaTutorialWeapon = mbMetaTutorialWeaponBp.Map(b => b.Id);
            
            var mbMetaTutorialCharacterBp = ValidationHelpers
                .ValidatedBlueprintOpt(
                    tutorialBlueprint,
                    new BlueprintsCollection(characters),
                    MetaTutorialCharacterKey
                )
                .StripErrors(ref errors);
            var metaTutorialCharacter = mbMetaTutorialCharacterBp.Map(b => b.Id);

            // Any collected error fails the whole parse, even when other fields are valid; the
            // list converts to the failed result.
            if (errors is not null)
            {
                return errors;
            }
            
            // The wait time is read in seconds. Example: a BotsOnlyBattlesMmTime of 10 gives 10
            // seconds, and an absent key gives 3 seconds.
            return Validated<TutorialSettings, Error>.Success(
                new TutorialSettings(
                    dropTeamName,
                    botsOnlyBattles,
                    botsOnlyBattlesMmTime.Map(seconds => TimeSpan.FromSeconds(seconds)).GetOrElse(TimeSpan.FromSeconds(TutorialBotsOnlyBattlesMmTimeDefaultValue)),
                    metaTutorialWeapon,
                    metaTutorialCharacter
                    )
                );
        }

        /// <summary>
        /// Unvalidated path: GetById and Get are used for the required values. The weapon and
        /// character ids are built straight from their strings without checking that they name
        /// existing blueprints.
        /// </summary>
        internal static TutorialSettings LoadFrom(GameConfig config)
        {
            var tutorialBlueprint = config.Blueprints.GetById(TutorialBlueprintId);

            var dropTeamName = tutorialBlueprint.Get(TutorialDropTeamKey).AsString();

            var botsOnlyBattles = tutorialBlueprint.Find(TutorialBotsOnlyBattles)
                .Map(value => value.AsInt());

            var metaTutorialWeaponBp = tutorialBlueprint.FindAsString(MetaTutorialWeaponKey).Map(BlueprintId.ValueOf);
            var metaTutorialCharacterBp = tutorialBlueprint.FindAsString(MetaTutorialCharacterKey).Map(BlueprintId.ValueOf);
            // Same seconds conversion and 3-second default as Parse, so both paths agree on the
            // wait time.
            var botsOnlyBattlesMmTime = tutorialBlueprint.Find(TutorialBotsOnlyBattlesMmTime)
                .Map(value => TimeSpan.FromSeconds(value.AsInt()))
                .GetOrElse(TimeSpan.FromSeconds(TutorialBotsOnlyBattlesMmTimeDefaultValue));

            return new TutorialSettings(dropTeamName, botsOnlyBattles, botsOnlyBattlesMmTime, metaTutorialWeaponBp, metaTutorialCharacterBp);
        }

        public TutorialSettings(
            string               dropTeamName,
            Maybe<int>           botsOnlyBattles,
            TimeSpan             botsOnlyBattlesMmWaitTime,
            Maybe<BlueprintId>   metaTutorialWeapon,
            Maybe<BlueprintId>   metaTutorialCharacter
            )
        {
            DropTeamName = dropTeamName;
            BotsOnlyBattles = botsOnlyBattles;
            BotsOnlyBattlesMmWaitTime = botsOnlyBattlesMmWaitTime;
            MetaTutorialWeapon = metaTutorialWeapon;
            MetaTutorialCharacter = metaTutorialCharacter;
        }
    }
}
