/*
 * Works out once, at type initialisation, which replication rules ask for client interpolation,
 * and uses that list to fill an entity's interpolation component. The static constructor walks
 * ReplicationScheme.Rules. For each entity rule it keeps only the component rules whose
 * ClientInterpolation has a value, and it drops entity rules left with none. AddInterpolation then
 * makes sure the entity has a ClientInterpolationComponent. For every filtered rule whose
 * InterpolationMatcher matches the entity, it records each component type with its kind.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Interpolation
{
    public static class ClientInterpolationUtils
    {
        private static readonly ReplicationEntityRule[] InterpolationRules;

        static ClientInterpolationUtils()
        {
            var interpolationRules = new List<ReplicationEntityRule>();

            foreach (var entityRule in ReplicationScheme.Rules)
            {
                List<ReplicationComponentRule> interpolationComponentRules = null;

                foreach (var componentRule in entityRule.Components)
                {
                    if (componentRule.ClientInterpolation.HasValue)
                    {
                        // The list is created only when the first interpolated component is found,
                        // so entity rules with none allocate nothing and are skipped below.
                        interpolationComponentRules ??= new List<ReplicationComponentRule>();
                        interpolationComponentRules.Add(componentRule);
                    }
                }

                if (interpolationComponentRules is {Count: > 0})
                {
                    interpolationRules.Add(new ReplicationEntityRule(
                        entityRule.ClientMatcher,
                        entityRule.ServerMatcher,
                        entityRule.InterpolationMatcher,
                        interpolationComponentRules.ToArray()
                    ));
                }
            }

            InterpolationRules = interpolationRules.ToArray();
        }

        /// <summary>
        /// Can be called again on the same entity: the existing component is reused, and matching
        /// rules overwrite the same type entries.
        /// </summary>
        public static ClientInterpolationComponent AddInterpolation(this ClientEntity entity)
        {
            if (!entity.hasClientInterpolation)
            {
                // Added with a null map; ClientInterpolationComponent.Add creates it when the
                // first matching rule is applied, so an entity matching no rule keeps a null map.
                entity.AddClientInterpolation(null);
            }

            var interpolation = entity.clientInterpolation;
            // apply interpolation rules
            for (var i = 0; i < InterpolationRules.Length; i++)
            {
                var rule = InterpolationRules[i];
                if (rule.InterpolationMatcher.Matches(entity))
                {
                    ApplyInterpolationRule(interpolation, rule);
                }
            }

            return interpolation;
        }

        private static void ApplyInterpolationRule(ClientInterpolationComponent interpolation, ReplicationEntityRule rule)
        {
            foreach (var componentRule in rule.Components)
            {
                // Value is present here because the static constructor kept only component rules
                // with ClientInterpolation set.
                interpolation.Add(componentRule.Component.Type, componentRule.ClientInterpolation.Value);
            }
        }
    }
}
