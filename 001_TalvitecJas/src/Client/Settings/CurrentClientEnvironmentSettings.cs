/*
 * Immutable snapshot of the meta gateway endpoint and the feature switches for the current client.
 * Both feature lists are copied into case-insensitive sets at construction. Queries then give the
 * disabled set priority over the enabled set.
 */
using System;
using System.Collections.Generic;


namespace Talvitec.Jas.Client.Settings
{
    public sealed class CurrentClientEnvironmentSettings
    {
        private readonly HashSet<string> _enabledFeatures;
        private readonly HashSet<string> _disabledFeatures;
        
        public readonly string MetaGatewayHost;
        public readonly int MetaGatewayPort;

        public CurrentClientEnvironmentSettings(
            string metaGatewayHost, 
            int metaGatewayPort,
            IReadOnlyCollection<string> enabledFeatures,
            IReadOnlyCollection<string> disabledFeatures)
        {
            MetaGatewayHost = metaGatewayHost;
            MetaGatewayPort = metaGatewayPort;
            _enabledFeatures = InitFeatures(enabledFeatures);
            _disabledFeatures = InitFeatures(disabledFeatures);
        }

        public bool IsFeatureEnabled(string feature)
        {
            // Disabling wins: a feature present in both lists reports as not enabled.
            if (IsFeatureDisabled(feature))
            {
                return false;
            }
            
            // A feature named in neither list counts as off.
            return _enabledFeatures.Contains(feature);
        }

        public bool IsFeatureDisabled(string feature)
        {
            return _disabledFeatures.Contains(feature);
        }

        private static HashSet<string> InitFeatures(IReadOnlyCollection<string> features)
        {
            // OrdinalIgnoreCase makes "Squads" and "squads" the same feature, and duplicate names
            // collapse into one entry.
            var featuresList = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            // A null list yields an empty set, so callers may omit either list.
            if (features == null)
                return featuresList;
            
            foreach (var feature in features)
                featuresList.Add(feature);

            return featuresList;
        }
    }
}
