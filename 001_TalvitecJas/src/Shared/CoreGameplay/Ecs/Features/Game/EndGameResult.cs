/*
 * Immutable summary of a finished match: its result, the reason it finished and a read-only
 * collection of per-player results. All three values are set once in the constructor and exposed
 * through get-only properties.
 */
using System.Collections.Generic;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.Teams;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game
{
    public class EndGameResult
    {
        public MatchResult GameResult { get; }
        public FinishMatchReason Reason { get; }
        public IReadOnlyCollection<PlayerGameResults> PlayerStatistics { get; }

        public EndGameResult(MatchResult result, FinishMatchReason reason,
            IReadOnlyCollection<PlayerGameResults> playerStatistics)
        {
            Reason = reason;
            GameResult = result;
            PlayerStatistics = playerStatistics;
        }
    }
}
