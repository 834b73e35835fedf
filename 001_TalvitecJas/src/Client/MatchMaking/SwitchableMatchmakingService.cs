/*
 * Routes each MatchPlayer call either to the real matchmaking service or to the fake one,
 * depending on a flag. It starts in real mode. SwitchMatchingToConcreteGame hands a game to the
 * fake service and selects it; SwitchMatchingToMatchMakingService selects the real service again.
 * The choice is made when MatchPlayer starts, so a later switch does not affect a call already
 * running.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Talvitec.Jas.Meta.Model.DropTeams;
using Talvitec.Jas.Meta.Model.Leagues;
using Talvitec.Jas.Shared.MatchMaking;
using Talvitec.Jas.Shared.Model;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using PlayerId = Talvitec.Jas.Shared.Model.PlayerId;

namespace Talvitec.Jas.Client.MatchMaking
{
    public class SwitchableMatchmakingService : IMatchMakingService
    {
        private readonly FakeMatchMakingService _fakeMatchMaking;
        private readonly MatchMakingService _realMakingService;
        /// <summary>
        /// True selects _realMakingService; the constructor sets it to true.
        /// </summary>
        private bool _isRealService;

        public SwitchableMatchmakingService(FakeMatchMakingService fakeMatchMaking, MatchMakingService realMakingService)
        {
            _fakeMatchMaking = fakeMatchMaking;
            _realMakingService = realMakingService;
            _isRealService = true;
        }

        public Task<MatchedGame> MatchPlayer(
            Version gameConfigVersion, 
            PlayerId playerId,
            string playerName,
            int battlesCount, 
            int factionLevel,
            Maybe<SquadData> playerSquadOpt, 
            Maybe<LeaguesPlayerTrait.PlayerDivision> playerDivision,
            Maybe<string> requestedMap, 
            Maybe<string> requestedGameMode,
            IReadOnlyDictionary<string, int> roundTripTimes,
            MatchedPlayerDropTeam dropTeam, 
            CancellationToken cts = default
            )
        {
            return GetCurrentService().MatchPlayer(
                gameConfigVersion, 
                playerId,
                playerName,
                battlesCount, 
                factionLevel, 
                playerSquadOpt, 
                playerDivision, 
                requestedMap, 
                requestedGameMode, 
                roundTripTimes,
                dropTeam,
                cts
            );
        }
        
        public void SwitchMatchingToConcreteGame(MatchedGame game)
        {
            // Writes into the fake service's public field, so the new game is seen by every other
            // holder of that same instance too.
            _fakeMatchMaking.matchedGame = game;
            _isRealService = false;
        }

        public void SwitchMatchingToMatchMakingService()
        {
            // The fake service's matchedGame is left as it was.
            _isRealService = true;
        }

        private IMatchMakingService GetCurrentService()
        {
            return _isRealService
                ? _realMakingService
                : _fakeMatchMaking;
        }
    }
}
