/*
 * Converts matchmaking settings between three forms: a raw settings blueprint that holds rows of
 * name/value pairs, an internal blueprint keyed by short names, and a typed settings object.
 * ToInternal runs on the raw game config. It flattens the rows into one bundle, validates each
 * known "MM." key, and returns either an internal blueprint holding only the keys that were
 * present or the collected errors. ToModel then reads that internal blueprint from a config and
 * replaces the property defaults only for the keys it finds. Both methods depend on the raw and
 * internal key pairs in Keys staying in step.
 */
namespace Talvitec.Jas.Meta.Model
{
    using System;
    using System.Collections.Generic;
    using Talvitec.Meta.Engine.Core.Commons;
    using Talvitec.Meta.Engine.Core.Engine.Model;
    using Talvitec.Jas.Meta.Model.Config;
    using Talvitec.Jas.Meta.Model.Utils;

    public sealed class MatchmakingSettings
    {
        /// <summary>
        /// Each setting has a Raw key, matched against the name column of the raw rows, and an
        /// Internal key, written into and read back from the internal blueprint. The raw name is
        /// the internal name with an "MM." prefix.
        /// </summary>
        internal static class Keys
        {
            /// <summary>
            /// The raw values come from the shared settings blueprint, so it may hold rows with
            /// other names. Only the names listed here are validated and copied.
            /// </summary>
            public static readonly BlueprintId
                RawSettingsBlueprintId = CommonSettings.SettingsBlueprintId;

            /// <summary>
            /// Id of the blueprint that ToInternal produces and ToModel looks up.
            /// </summary>
            public static readonly BlueprintId
                InternalSettingsBlueprintId = BlueprintId.ValueOf("MatchmakingSettings");

            public static readonly BundleKey
                RawSettingName = CommonSettings.NameKey;

            public static readonly BundleKey
                RawSettingValue = CommonSettings.ValueKey;
            
            public static readonly BundleKey
                RawRegionWindowExpansionPeriod = (BundleKey)"MM.GeoRegionWindowExpansionPeriod";
            
            public static readonly BundleKey
                InternalRegionWindowExpansionPeriod = (BundleKey)"GeoRegionWindowExpansionPeriod";

            public static readonly BundleKey
                RawMaxPlayersInTeam = (BundleKey)"MM.MaxPlayersInTeam";
            
            public static readonly BundleKey
                InternalMaxPlayersInTeam = (BundleKey)"MaxPlayersInTeam";

            public static readonly BundleKey
                RawMaxRoundTripMs = (BundleKey)"MM.MaxRoundTrip";
            
            public static readonly BundleKey
                InternalMaxRoundTripMs = (BundleKey)"MaxRoundTrip";

            public static readonly BundleKey
                RawAlgorithm = (BundleKey)"MM.Algorithm";
            
            public static readonly BundleKey
                InternalAlgorithm = (BundleKey)"Algorithm";

            public static readonly BundleKey
                RawMaxRadius = (BundleKey)"MM.clustering.maxRadius";

            public static readonly BundleKey
                InternalMaxRadius = (BundleKey)"clustering.maxRadius";

            public static readonly BundleKey
                RawFactorFaction = (BundleKey)"MM.clustering.factor.faction";

            public static readonly BundleKey
                InternalFactorFaction = (BundleKey)"clustering.factor.faction";

            public static readonly BundleKey
                RawFactorDivision = (BundleKey)"MM.clustering.factor.division";

            public static readonly BundleKey
                InternalFactorDivision = (BundleKey)"clustering.factor.division";

            public static readonly BundleKey
                RawFactorDropTeamPower = (BundleKey)"MM.clustering.factor.dropTeamPower";

            public static readonly BundleKey
                InternalFactorDropTeamPower = (BundleKey)"clustering.factor.dropTeamPower";

            public static readonly BundleKey
                RawFactorRegion = (BundleKey)"MM.clustering.factor.region";

            public static readonly BundleKey
                InternalFactorRegion = (BundleKey)"clustering.factor.region";
        }

        /// <summary>
        /// Returns None when there is nothing to convert, the collected errors when any value fails
        /// validation, and Some internal blueprint otherwise.
        /// </summary>
        public static Validated<Maybe<Blueprint>, Error> ToInternal(GameConfig rawGameConfig)
        {
            // Stays null until a StripErrors call records an error, so a null check below means
            // every value read so far validated.
            var errors = default(List<Error>);

            var maybeRawSettingsBlueprint = rawGameConfig.Blueprints.FindById(Keys.RawSettingsBlueprintId);
            // A missing blueprint or one with no rows is not an error, and the model then keeps
            // all of its defaults.
            if (!(maybeRawSettingsBlueprint.TryGet(out var rawSettingsBlueprint)) || rawSettingsBlueprint.DataList.Count == 0)
            {
                return Maybe.None<Blueprint>();
            }

            var keyValueRawSettingsBundle = ListOfTuplesToKeyValue(rawSettingsBlueprint);
            var maybeMaxRegion = ValidationHelpers.ValidatedTimeSpanOpt(keyValueRawSettingsBundle, rawSettingsBlueprint, Keys.RawRegionWindowExpansionPeriod)
                .StripErrors(ref errors);

            // The min bounds mean a team needs at least one player, while a round trip limit of 0
            // ms is accepted.
            var maybeMaxPlayersInTeam = ValidationHelpers.ValidatedIntOpt(keyValueRawSettingsBundle, rawSettingsBlueprint, Keys.RawMaxPlayersInTeam, min: 1)
                .StripErrors(ref errors);
            var maybeMaxRoundTripMs = ValidationHelpers.ValidatedIntOpt(keyValueRawSettingsBundle, rawSettingsBlueprint, Keys.RawMaxRoundTripMs, min: 0)
                .StripErrors(ref errors);
            var maybeAlgorithm = ValidationHelpers.ValidatedEnumOpt<MatchMakingAlgorithm>(keyValueRawSettingsBundle, rawSettingsBlueprint, Keys.RawAlgorithm)
                .StripErrors(ref errors);

            // This returns before the float settings are checked, so when these values fail,
            // errors in the float keys are not reported in the same pass.
            if (errors != null)
            {
                return errors;
            }

            var internalBlueprintData = new Dictionary<BundleKey, BundleValue>();

            if (maybeMaxRegion.TryGet(out var maxRegion))
            {
                internalBlueprintData.Add(Keys.InternalRegionWindowExpansionPeriod, maxRegion);
            }
            if (maybeMaxPlayersInTeam.TryGet(out var maxPlayersInTeam))
            {
                internalBlueprintData.Add(Keys.InternalMaxPlayersInTeam, maxPlayersInTeam);
            }
            if (maybeMaxRoundTripMs.TryGet(out var maxRoundTripMs))
            {
                internalBlueprintData.Add(Keys.InternalMaxRoundTripMs, maxRoundTripMs);
            }
            if (maybeAlgorithm.TryGet(out var algorithm))
            {
                // The enum is stored as its int value, and ToModel turns it back with FindAsEnum.
                internalBlueprintData.Add(Keys.InternalAlgorithm, (int)algorithm);
            }

            // Each call validates one optional float and, if it is set, copies it under the
            // internal key. Errors go into the same list that is checked next.
            Float(Keys.RawMaxRadius, Keys.InternalMaxRadius);
            Float(Keys.RawFactorFaction, Keys.InternalFactorFaction);
            Float(Keys.RawFactorDivision, Keys.InternalFactorDivision);
            Float(Keys.RawFactorDropTeamPower, Keys.InternalFactorDropTeamPower);
            Float(Keys.RawFactorRegion, Keys.InternalFactorRegion);

            if (errors != null)
            {
                return errors;
            }

            // A settings blueprint whose rows name none of the known keys gives None rather than
            // an empty blueprint.
            if (internalBlueprintData.Count == 0)
            {
                return Maybe.None<Blueprint>();
            }

            var bundleSnapshot = new BundleSnapshot(internalBlueprintData);
            // The internal blueprint is created with no tags.
            var res = new Blueprint(Keys.InternalSettingsBlueprintId, bundleSnapshot, new HashSet<Tag>());

            return Maybe.Some(res);

            // This local function shares errors, the raw bundle and internalBlueprintData with the
            // enclosing method.
            void Float(BundleKey rawKey, BundleKey internalKey)
            {
                var maybeFloat = ValidationHelpers.ValidatedFloatOpt(keyValueRawSettingsBundle, rawSettingsBlueprint, rawKey)
                    .StripErrors(ref errors);

                if (maybeFloat.TryGet(out var value))
                {
                    // The value is stored widened to double, and ToModel reads it back as a float
                    // through FindAsFloat.
                    internalBlueprintData.Add(internalKey, (double)value);
                }
            }
        }

        /// <summary>
        /// Starts from the property defaults and replaces only the values whose internal key is
        /// present, so a config without the internal blueprint yields all defaults.
        /// </summary>
        public static MatchmakingSettings ToModel(GameConfig internalGameConfig)
        {
            var settingsModel = new MatchmakingSettings();

            var maybeSettingsBlueprint = internalGameConfig.Blueprints.FindById(Keys.InternalSettingsBlueprintId);
            if (!maybeSettingsBlueprint.TryGet(out var settingsBlueprint))
            {
                return settingsModel;
            }

            if (settingsBlueprint.TryGetAsTimeSpan(Keys.InternalRegionWindowExpansionPeriod, out var period))
            {
                settingsModel.GeoRegionWindowExpansionPeriod = period;
            }
            if (settingsBlueprint.TryGetAsInt(Keys.InternalMaxPlayersInTeam, out var maxPlayersInTeam))
            {
                settingsModel.MaxPlayersInTeam = maxPlayersInTeam;
            }
            if (settingsBlueprint.TryGetAsInt(Keys.InternalMaxRoundTripMs, out var maxRoundTripMs))
            {
                settingsModel.MaxRoundTripMs = maxRoundTripMs;
            }
            if (settingsBlueprint.FindAsEnum<MatchMakingAlgorithm>(Keys.InternalAlgorithm).TryGet(out var algorithm))
            {
                settingsModel.Algorithm = algorithm;
            }

            Float(Keys.InternalMaxRadius,           (model, value) => model.ClusteringMaxRadius = value);
            Float(Keys.InternalFactorFaction,       (model, value) => model.ClusteringFactorFaction = value);
            Float(Keys.InternalFactorDivision,      (model, value) => model.ClusteringFactorDivision = value);
            Float(Keys.InternalFactorDropTeamPower, (model, value) => model.ClusteringFactorDropTeamPower = value);
            Float(Keys.InternalFactorRegion,        (model, value) => model.ClusteringFactorRegion = value);

            return settingsModel;

            // Calls map only when the key holds a float. The lambda picks which property to set,
            // so one helper serves all five clustering values.
            void Float(BundleKey key, Action<MatchmakingSettings, float> map)
            {
                if (settingsBlueprint.FindAsFloat(key).TryGet(out var floatVal))
                {
                    map(settingsModel, floatVal);
                }
            }
        }

        /// <summary>
        /// Flattens rows of the form {name, value} into one bundle keyed by name. For example, rows
        /// (MM.MaxPlayersInTeam, 4) and (MM.Algorithm, Clustering) become two keys. Rows lacking a
        /// string name or a value are skipped, and a repeated name keeps the value from its last
        /// row.
        /// </summary>
        private static Bundle ListOfTuplesToKeyValue(Blueprint blueprint)
        {
            var res = new Bundle();

            foreach (var bundleBundle in blueprint.DataList)
            {
                if (bundleBundle.TryGetAsString(Keys.RawSettingName, out var name) && bundleBundle.TryGet(Keys.RawSettingValue, out var value))
                {
                    res[(BundleKey)name] = value;
                }
            }
            return res;
        }

        /// <summary>
        /// These are the defaults used when a setting is absent. The setters are private, so only
        /// ToModel fills them from config.
        /// </summary>
        public TimeSpan GeoRegionWindowExpansionPeriod { get; private set; } = TimeSpan.FromSeconds(10.0);
        public int MaxPlayersInTeam { get; private set; } = 5;
        public MatchMakingAlgorithm Algorithm { get; private set; } = MatchMakingAlgorithm.Clustering;
        public int MaxRoundTripMs { get; private set; } = 300;

        /// <summary>
        /// Clustering tuning values, which keep these defaults when the config does not set them.
        /// </summary>
        public float ClusteringMaxRadius { get; private set; } = 0.6f;
        public float ClusteringFactorFaction { get; private set; } = 1f;
        public float ClusteringFactorDivision { get; private set; } = 1f;
        public float ClusteringFactorDropTeamPower { get; private set; } = 1f;
        public float ClusteringFactorRegion { get; private set; } = 1f;
    }
}
