/*
 * Client matchmaking contract: it switches matching between the matchmaking service and an already
 * matched concrete game, and has an async MatchPlayer call that returns a MatchedGame for the
 * player.
 */
using System.Threading;
using System.Threading.Tasks;
using Talvitec.Jas.Meta.Model.DropTeams;
using Talvitec.Jas.Meta.Model.Leagues;
using Talvitec.Jas.Shared.MatchMaking;
using Talvitec.Jas.Shared.Model;
using Talvitec.Meta.Engine.Core.Commons;
using System.Collections.Generic;

namespace Talvitec.Jas.Client.MatchMaking
{
    public interface IMatchMakingService
    {
        void SwitchMatchingToMatchMakingService();
        void SwitchMatchingToConcreteGame(MatchedGame game);

        /// <summary>
        /// Optional inputs such as squad, division, requested map and game mode are Maybe values;
        /// roundTripTimes has the same string-to-int map shape that IGeoRegionResolver returns, and
        /// the cancellation token defaults to none.
        /// </summary>
        Task<MatchedGame> MatchPlayer(Talvitec.Meta.Engine.Core.Engine.Model.Version gameConfigVersion, PlayerId playerId, string playerName,
            int battlesCount,
            int factionLevel,
            Maybe<SquadData> playerSquadOpt,
            Maybe<LeaguesPlayerTrait.PlayerDivision> playerDivision,
            Maybe<string> requestedMap,
            Maybe<string> requestedGameMode,
            IReadOnlyDictionary<string, int> roundTripTimes,
            MatchedPlayerDropTeam dropTeam,
            CancellationToken cts = default);
    }
}
