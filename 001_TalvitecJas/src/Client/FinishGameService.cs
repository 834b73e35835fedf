/*
 * Holds the end-of-match state for the client. MatchComplete keeps only the first result it is
 * given, and Exit ends the match as a defeat caused by an exit request.
 */
using System.Collections.Generic;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.Teams;

namespace Talvitec.Jas.Client
{
    public class FinishGameService : IFinishGameService
    {
        public bool ExistRequest { get; private set; }

        public void MatchComplete(EndGameResult gameResult)
        {
            // Later results are ignored once finished, so the first reported outcome wins.
            if (Finished)
            {
                return;
            }

            Finished = true;
            GameResult = gameResult;
        }
        
        public EndGameResult GameResult { get; private set; }
        public bool Finished { get; private set; }
        public bool OneMoreGameRequested { get; set; }

        public void Exit()
        {
            // If the match was already complete, this result is dropped and the earlier GameResult
            // stays, but ExistRequest is still set.
            var endGameResult = new EndGameResult(MatchResult.Defeat, FinishMatchReason.ExitRequest, new List<PlayerGameResults>());
            MatchComplete(endGameResult);
            ExistRequest = true;
            Finished = true;
        }
    }
}
