/*
 * Loads the match-result score settings once at construction and turns them into a lookup from
 * statistic type to score value; a statistic type that is not listed in the settings scores 0.
 */
using System.Collections.Generic;
using System.Linq;
using Talvitec.Jas.Client.Settings;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics;
using UnityEngine;

namespace Talvitec.Jas.Client.UI
{
    public sealed class MatchResultsSettingsProvider : IMatchResultsSettingsProvider
    {
        private readonly Dictionary<StatisticType, float> _statsValue;

        public MatchResultsSettingsProvider()
        {
            var settings = Resources.Load<MatchResultsSettings>("MatchResultsSettings");
            // A type listed twice in scoreSettings makes ToDictionary throw.
            _statsValue = settings.scoreSettings.ToDictionary(x => x.type, x => x.scoreValue);
        }

        public float GetStatScoreValue(StatisticType type)
        {
            return _statsValue.GetValueOrDefault(type,0);
        }
    }
}
