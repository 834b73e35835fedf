/*
 * Registers how the "TDM.Duration" config value is checked and read. TdmTransformers adds a
 * validator that parses it as a time span, and TdmDuration reads it back from game settings.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.GameModes
{
    public static class TdmConfigExtensions
    {
        private static readonly BundleKey TdmDurationKey = "TDM.Duration";

        public static IDictionary<BundleKey, Func<Blueprint, string, BundleValue, Validated<BundleValue, Error>>> TdmTransformers(this IDictionary<BundleKey, Func<Blueprint, string, BundleValue, Validated<BundleValue, Error>>> set)
        {
            // Dictionary Add throws if this key is already registered, so the transformers can be
            // added to a given set only once.
            set.Add(TdmDurationKey, (blueprint, key, value) =>
                ValidationHelpers.ValidatedTimeSpan(blueprint, key, value)
                    .Map(v => (BundleValue) v)
            );

            return set;
        }

        public static Maybe<TimeSpan> TdmDuration(this JasGameConfig config)
        {
            // Yields None when the settings do not contain the duration key.
            return config.Settings.Find(TdmDurationKey).Map(value => value.AsTimeSpan());
        }
    }
}
