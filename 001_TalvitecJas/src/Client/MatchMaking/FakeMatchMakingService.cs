/*
 * Stands in for real matchmaking by returning a canned game after a fixed delay. The single shared
 * instance keeps a template game in matchedGame. That field must be set, for example through
 * SwitchMatchingToConcreteGame, before MatchPlayer runs, because MatchPlayer reads the template's
 * server, data, mode and map.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.DropTeams;
using Talvitec.Jas.Meta.Model.Leagues;
using Talvitec.Jas.Shared.Model;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Version = Talvitec.Meta.Engine.Core.Engine.Model.Version;
using GameId = Talvitec.Jas.Shared.Model.GameId;
using PlayerId = Talvitec.Jas.Shared.Model.PlayerId;

namespace Talvitec.Jas.Client.MatchMaking
{
    public sealed class FakeMatchMakingService : IMatchMakingService
    {
        public static readonly FakeMatchMakingService Instance = new FakeMatchMakingService();
        
        public MatchedGame matchedGame;

        /// <summary>
        /// Public and mutable; each MatchPlayer call reads it when it starts waiting.
        /// </summary>
        public TimeSpan waitTime = TimeSpan.FromSeconds(5);
        
        private FakeMatchMakingService()
        {
        }

        public void SwitchMatchingToMatchMakingService()
        {
        }

        public void SwitchMatchingToConcreteGame(MatchedGame game)
        {
            matchedGame = game;
        }

        public async Task<MatchedGame> MatchPlayer(
            Version gameConfigVersion, 
            PlayerId playerId,
            string playerName,
            int battlesCount, 
            int factionLevel,
            Maybe<Shared.MatchMaking.SquadData> playerSquadOpt, 
            Maybe<LeaguesPlayerTrait.PlayerDivision> playerDivision,
            Maybe<string> requestedMap, 
            Maybe<string> requestedMode,
            IReadOnlyDictionary<string, int> roundTripTimes,
            MatchedPlayerDropTeam dropTeam, 
            CancellationToken cts = default)
        {
            await Task.Delay(waitTime);

            // Each call gets a fresh GUID game id. A requested mode string is parsed with
            // GameMode.Parse and a requested map is used as given; otherwise the template's mode
            // and map are kept. For example, an empty requestedMap keeps matchedGame.Map.
            return new MatchedGame(
                new GameId(Guid.NewGuid().ToString()),
                matchedGame.GameServer,
                requestedMode.Map(GameMode.Parse).GetOrElse(matchedGame.GameMode),
                matchedGame.Data,
                requestedMap.GetOrElse(matchedGame.Map)
            );
        }
    }
}
