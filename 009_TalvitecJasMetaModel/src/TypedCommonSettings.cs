/*
 * Turns the raw common-settings blueprint of a game config, which is a list of name/value rows,
 * into one typed blueprint, and reads that typed blueprint back into an object with int
 * properties. Parse folds the rows into a name-keyed bundle, validates three optional int
 * settings, collects every error before deciding, and keeps only the settings that are present.
 * Deserialize looks up the blueprint that Parse builds by the same internal id, copies each int it
 * finds, and keeps defaults for the rest.
 */
using System.Collections.Generic;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Meta.Model.Utils;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model
{
    public sealed class TypedCommonSettings
    {
        internal static class Keys
        {
            public static readonly BlueprintId
                RawSettingsBlueprintId = CommonSettings.SettingsBlueprintId;

            public static readonly BlueprintId
                InternalSettingsBlueprintId = BlueprintId.ValueOf("TypeCommonSettings");

            public static readonly BundleKey RawSettingName = CommonSettings.NameKey;
            public static readonly BundleKey RawSettingValue = CommonSettings.ValueKey;

            internal static readonly BundleKey
                RateUsFirstShowBattles = "rateus.firstShowBattles";

            internal static readonly BundleKey
                RateUsRepeatedShowBattles = "rateus.repeatedShowBattles";

            internal static readonly BundleKey FactionExpForPlayedGameAttr = "factionExpForPlayedGame";
        }

        /// <summary>
        /// Defaults apply when Deserialize finds no blueprint or no value: 5 battles for both
        /// rate-us settings and 0 for faction experience.
        /// </summary>
        public int RateUsFirstShowBattles { get; private set; } = 5;
        public int RateUsRepeatedShowBattles { get; private set; } = 5;
        public int FactionExpForPlayedGame { get; private set; }

        public static Validated<Maybe<Blueprint>, Error> Parse(GameConfig rawGameConfig)
        {
            // Stays null until a validation adds an error; StripErrors gets it by ref, so all
            // three settings are checked and every error comes back together, not just the first.
            List<Error> error = null;

            var maybeEconomyComplex = rawGameConfig.Blueprints.FindById(Keys.RawSettingsBlueprintId);
            // A missing blueprint or one with no rows is not an error; Parse simply reports that
            // there are no settings.
            if (!maybeEconomyComplex.TryGet(out var rawSettings) || rawSettings.DataList.Count == 0)
            {
                return Maybe.None<Blueprint>();
            }

            var keyValue = ListOfTuplesToKeyValue(rawSettings);

            var maybeFactionExp = ValidationHelpers.StripErrors(
                ValidationHelpers.ValidatedIntOpt(keyValue, rawSettings, TypedCommonSettings.Keys.FactionExpForPlayedGameAttr, 0), ref error);
            
            var maybeRateUsFirstShowBattles = ValidationHelpers.StripErrors(
                ValidationHelpers.ValidatedIntOpt(keyValue, rawSettings, TypedCommonSettings.Keys.RateUsFirstShowBattles, 0), ref error);
            
            var maybeRateUsRepeatedShowBattles = ValidationHelpers.StripErrors(
                ValidationHelpers.ValidatedIntOpt(keyValue, rawSettings, TypedCommonSettings.Keys.RateUsRepeatedShowBattles, 0), ref error);

            // INVARIANTS
            // check for has no errors
            if (error != null)
                return error;

            var keysValues = new Dictionary<BundleKey, BundleValue>();

            if (maybeFactionExp.TryGet(out var factionExp))
            {
                keysValues.Add(Keys.FactionExpForPlayedGameAttr, factionExp);
            }

            if (maybeRateUsFirstShowBattles.TryGet(out var rateUsFirstShowBattles))
            {
                keysValues.Add(Keys.RateUsFirstShowBattles, rateUsFirstShowBattles);
            }

            if (maybeRateUsRepeatedShowBattles.TryGet(out var rateUsRepeatedShowBattles))
            {
                keysValues.Add(Keys.RateUsRepeatedShowBattles, rateUsRepeatedShowBattles);
            }
            
            // If none of the three settings was given, no empty blueprint is made, and Deserialize
            // then keeps all defaults.
            if (keysValues.Count == 0)
            {
                return (Validated<Maybe<Blueprint>, Error>) Maybe.None<Blueprint>();
            }

            // The typed blueprint stores only the keys that were present, under the same bundle
            // keys Deserialize reads, and has no tags.
            return (Validated<Maybe<Blueprint>, Error>) Maybe.Some(new Blueprint(
                Keys.InternalSettingsBlueprintId,
                new BundleSnapshot(keysValues),
                new HashSet<Tag>(0)
            ));
        }

        public static TypedCommonSettings Deserialize(GameConfig internalGameConfig)
        {
            var self = new TypedCommonSettings();
            var maybeSettings = internalGameConfig.Blueprints.FindById(Keys.InternalSettingsBlueprintId);
            if (!maybeSettings.TryGet(out var settings))
                return self;

            // Each setting is read on its own, so a blueprint holding only some keys overrides
            // just those properties.
            if (settings.TryGetAsInt(Keys.FactionExpForPlayedGameAttr, out var factionExpForPlayedGame))
            {
                self.FactionExpForPlayedGame = factionExpForPlayedGame;
            }
            
            if (settings.TryGetAsInt(Keys.RateUsFirstShowBattles, out var rateUsFirstShowBattles))
            {
                self.RateUsFirstShowBattles = rateUsFirstShowBattles;
            }
            
            if (settings.TryGetAsInt(Keys.RateUsRepeatedShowBattles, out var rateUsRepeatedShowBattles))
            {
                self.RateUsRepeatedShowBattles = rateUsRepeatedShowBattles;
            }

            return self;
        }

        /// <summary>
        /// A row needs both a string name and a value, otherwise it is skipped; a later row with
        /// the same name overwrites an earlier one, because the indexer assigns.
        /// </summary>
        private static Bundle ListOfTuplesToKeyValue(Blueprint blueprint)
        {
            var settingsDict = new Bundle();

            foreach (var snapshot in blueprint.DataList)
            {
                if (snapshot.TryGetAsString(Keys.RawSettingName, out var name) &&
                    snapshot.TryGet(Keys.RawSettingValue, out var value))
                {
                    settingsDict[name] = value;
                }
            }

            return settingsDict;
        }
    }
}
