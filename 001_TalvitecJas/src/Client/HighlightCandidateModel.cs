/*
 * Scores a player's match statistics to pick the category they did best in, for the match
 * highlights.
 */
using System.Collections.Generic;
using Talvitec.Jas.Client.UI;
using Talvitec.Jas.Client.UI.EndMatch;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics;

namespace Talvitec.Jas.Client
{
    public sealed class HighlightCandidateModel
    {
        public readonly ModelPlayerStatistics Statistics;
        public readonly StatisticType BestCategory;
        public readonly int CategoryScore;

        private HighlightCandidateModel(ModelPlayerStatistics statistics, StatisticType bestCategory, int categoryScore)
        {
            this.Statistics = statistics;
            this.BestCategory = bestCategory;
            this.CategoryScore = categoryScore;
        }
        
        /// <summary>
        /// Builds a candidate for Match Highlights - i.e. a list of players who had special achievements during the match
        /// </summary>
        public static HighlightCandidateModel BuildCandidate(ModelPlayerStatistics statistics, ICollection<StatisticType> availableCategories, IMatchResultsSettingsProvider scoreProvider)
        {
            // Starts at -1, so any allowed category scoring zero or more beats it. With no allowed
            // categories the result is Kill with a score of -1.
            var bestCategoryScore = -1;
            var bestCategory = StatisticType.Kill;
            foreach (var (category, statsValue) in statistics.GameResults.Stats)
            {
                if (!availableCategories.Contains(category))
                    continue;
                
                // The cast truncates toward zero. For example, a total of 3 with a stat value of
                // 1.5 gives 4.5, which becomes 4.
                var score = (int)(statsValue.Total * scoreProvider.GetStatScoreValue(category));
                // Ties use >=, so among equal scores the category enumerated last wins.
                if (score >= bestCategoryScore)
                {
                    bestCategoryScore = score;
                    bestCategory = category;
                }
            }
            return new HighlightCandidateModel(statistics, bestCategory, bestCategoryScore);
        }
    }
}
