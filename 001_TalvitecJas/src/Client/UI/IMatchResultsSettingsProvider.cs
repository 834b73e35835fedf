/*
 * Returns the float score value set for a statistic type.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics;

namespace Talvitec.Jas.Client.UI
{
    public interface IMatchResultsSettingsProvider
    {
        float GetStatScoreValue(StatisticType type);
    }
}
