// Stands in for the meta server's matchmaking service and its game server list: the one game server
// is stubs/BattleServer's RoomsServer, run in this process. A join puts the player into a gathering
// game of the mode and map that the request names or the config gives; squad mates go in together,
// on one team. Once the gathering time has passed and every squad in it is whole, the game is opened
// on the battle server and the polls answer with it; its room starts with the players who have come
// once the wait for players is over. A waiting player whose polls stop (the client's cancel may end
// its search without a cancel request) leaves the game it waited in.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using BattleServer;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Simulation;
using Talvitec.Jas.Shared.MatchMaking;
using Talvitec.Jas.Meta.Model.DropTeams;
using Talvitec.Meta.Engine.Api.Protocol.MatchMaking;
using Talvitec.Meta.Engine.Api.Protocol.Player;
using Talvitec.Meta.Engine.Commons;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.EventSourcing;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Meta.Engine.Core.Engine.Serialization;
using GameId = Talvitec.Jas.Shared.Model.GameId;

namespace MetaServer
{
    public sealed class Matchmaking
    {
        private const string Host = "127.0.0.1";
        private const string Region = "local";
        private const int MaxPlayers = 10;
        private static readonly TimeSpan GatherTime = TimeSpan.FromSeconds(3);
        private static readonly TimeSpan WaitPlayersTime = TimeSpan.FromSeconds(5);
        private static readonly TimeSpan PollsStopped = TimeSpan.FromSeconds(2);

        private readonly GatewayServer _server;
        private readonly Versioned<JasGameConfig> _gameConfig;
        private readonly List<Game> _games = new();

        public Matchmaking(GatewayServer server, Versioned<GameConfig> gameConfig)
        {
            _server = server;
            _gameConfig = new Versioned<JasGameConfig>(JasGameConfig.CreateFrom(gameConfig.Value, false), gameConfig.Version);
            Rooms = new RoomsServer(_gameConfig, new GameServerClient(server), Unmatched);
        }

        public RoomsServer Rooms { get; }

        public object Answer(Maybe<PlayerId> playerId, object request)
        {
            switch (request)
            {
                case GetGameServersRpc.Request _:
                    return GetGameServers();
                case MatchPlayerRpc.Request join:
                    return Join(playerId.TryGet(out var id) ? id : throw new MetaEngineException(ErrorCode.AuthPlayerNotFound, "Not authorized."), join);
                case MatchPlayerServiceRpc.Request service:
                    return Service(service.Ticket);
                case CancelMatchingRpc.Request cancel:
                    Cancel(cancel.Ticket);
                    return new CancelMatchingRpc.Response();
                default:
                    throw new MetaEngineException($"Unexpected matchmaking request {request.GetType()}.");
            }
        }

        /// <summary>
        /// A player joining a room that no match opened (the direct start from the command line)
        /// plays as the meta server knows it: its name and the drop team of its first faction that
        /// has a character in it. A player with none is not matched: its join names no drop team,
        /// which the room refuses.
        /// </summary>
        private MatchedPlayer[] Unmatched(Talvitec.Jas.Shared.Model.PlayerId playerId, string team)
        {
            var gateway = _server.GatewayOf(new PlayerId(playerId.Value)).Transport;
            GetPlayerRpc.Response response;
            lock (gateway)
                response = (GetPlayerRpc.Response)gateway.Send<object, object>(new GetPlayerRpc.Request()).GetAwaiter().GetResult();
            var snapshot = DtoToModelConverter.CreateVersionedPlayerSnapshot(response.PlayerSnapshot).Value;
            var player = new JasPlayer(new Talvitec.Meta.Engine.Core.Engine.Model.Player(snapshot.Id, new Versioned<GameConfig>(_gameConfig.Value.Source, _gameConfig.Version),
                new EventsRegistry(true), snapshot, Array.Empty<EventEnvelope>()), _gameConfig, null);
            return Faction.All.Select(faction => MatchedPlayerDropTeam.From(player, player.DropTeams.GetDropTeam(faction)))
                .Where(dropTeam => dropTeam.Members.Count > 0)
                .Take(1)
                .Select(dropTeam => new MatchedPlayer(playerId, new MatchedPlayerData(new Bundle())
                {
                    PlayerName = player.Name,
                    PlayerTeam = team,
                    DropTeam = dropTeam
                }))
                .ToArray();
        }

        private GetGameServersRpc.Response GetGameServers()
        {
            var data = new Bundle();
            data.Set(Constants.GameServerRegion, Region);
            data.Set(Constants.GameServerPingPort, Rooms.PingPort);
            return new GetGameServersRpc.Response
            {
                GameServers = new[]
                {
                    new GetGameServersRpc.GameServer { Host = Host, Data = ModelToDtoConverter.CreateBundleSnapshotDto(data.CreateSnapshot()) }
                }
            };
        }

        private MatchPlayerRpc.Response Join(PlayerId playerId, MatchPlayerRpc.Request request)
        {
            var data = PlayerMatchMakingData.Readonly(DtoToModelConverter.CreateBundleSnapshot(request.Data));
            var config = _gameConfig.Value;
            var map = data.Map.GetOrElse(() => SimulationConnection.GetMap(config, data.FactionLevel, data.BattlesCount));
            var mode = data.Mode.Map(GameMode.Parse)
                .GetOrElse(() => SimulationConnection.GetGameMode(config, map, data.FactionLevel, data.BattlesCount));
            var squad = data.SquadData.Map(s => s.SquadId);
            lock (_games)
            {
                Leave(playerId);
                var game = _games.FirstOrDefault(g => !g.Opened && squad.HasValue && g.Players.Any(p => p.Squad == squad))
                           ?? _games.FirstOrDefault(g => !g.Opened && g.Mode == mode && g.Map == map && g.Players.Count < MaxPlayers);
                if (game == null)
                    _games.Add(game = new Game(new GameId(Guid.NewGuid().ToString("N")), mode, map));

                var mate = squad.HasValue ? game.Players.FirstOrDefault(p => p.Squad == squad) : null;
                var team = mate?.Data.PlayerTeam ?? (game.Players.Count(p => p.Data.PlayerTeam == "a") <= game.Players.Count / 2 ? "a" : "b");
                var matched = new MatchedPlayerData(new Bundle())
                {
                    PlayerName = data.PlayerName,
                    PlayerTeam = team,
                    DropTeam = data.DropTeam
                };
                var ticket = new MatchMakingTicket { RoomName = game.Id.Value, RequestId = request.RequestId };
                game.Players.Add(new Player(playerId, matched, squad, data.SquadData.Map(s => s.SquadMembersCount).GetOrElse(1), ticket));
                return new MatchPlayerRpc.Response
                {
                    Joined = new MatchPlayerRpc.PlayerJoinedResult { PlayersInRoom = game.Players.Count, Ticket = ticket }
                };
            }
        }

        private MatchPlayerRpc.Response Service(MatchMakingTicket ticket)
        {
            lock (_games)
            {
                var game = GameOf(ticket) ?? throw new MetaEngineException("Unknown matchmaking ticket.");
                game.Players.FirstOrDefault(p => SameRequest(p.Ticket, ticket))?.LastPoll.Restart();
                if (!game.Opened)
                    game.Players.RemoveAll(p => p.LastPoll.Elapsed >= PollsStopped);
                if (!game.Opened && (game.Players.Count >= MaxPlayers || game.Since.Elapsed >= GatherTime && game.SquadsWhole))
                    Open(game);

                if (!game.Opened)
                    return new MatchPlayerRpc.Response { Waiting = new MatchPlayerRpc.PlayerWaitsResult { PlayersInRoom = game.Players.Count } };

                return new MatchPlayerRpc.Response
                {
                    Matched = new MatchPlayerRpc.PlayerMatchedResult
                    {
                        GameId = game.Id.Value,
                        ServerAddress = Host,
                        ServerPort = Rooms.Port,
                        GameData = game.Data
                    }
                };
            }
        }

        /// <summary>
        /// A cancelled player leaves the game it waits in; an opened game keeps its players.
        /// </summary>
        private void Cancel(MatchMakingTicket ticket)
        {
            lock (_games)
            {
                var game = GameOf(ticket);
                var player = game?.Players.FirstOrDefault(p => SameRequest(p.Ticket, ticket));
                if (game == null || game.Opened || player == null)
                    return;
                game.Players.Remove(player);
                if (game.Players.Count == 0)
                    _games.Remove(game);
            }
        }

        private void Leave(PlayerId playerId)
        {
            foreach (var game in _games.Where(g => !g.Opened).ToList())
            {
                game.Players.RemoveAll(p => p.Id.Equals(playerId));
                if (game.Players.Count == 0)
                    _games.Remove(game);
            }
        }

        private static bool SameRequest(MatchMakingTicket a, MatchMakingTicket b) =>
            a.RequestId?.RequestNumber == b.RequestId?.RequestNumber && a.RequestId?.CreatedAt == b.RequestId?.CreatedAt;

        private Game GameOf(MatchMakingTicket ticket) => _games.FirstOrDefault(g => g.Id.Value == ticket?.RoomName);

        private void Open(Game game)
        {
            var data = new Bundle();
            var gameData = GameData.Mutable(data);
            gameData.Mode = game.Mode;
            gameData.Map = game.Map;
            gameData.MinPlayersCount = 1;
            gameData.MaxPlayersCount = MaxPlayers;
            gameData.WaitPlayerTime = WaitPlayersTime;
            gameData.StartAutomatically = true;
            gameData.GameConfigVersion = _gameConfig.Version;
            game.Data = ModelToDtoConverter.CreateBundleSnapshotDto(data.CreateSnapshot());
            var settings = new GameServerSettings(
                allowCheats: true,
                minPlayersInRoom: 1,
                maxPlayersInRoom: MaxPlayers,
                waitPlayersTime: WaitPlayersTime,
                gameDuration: Rooms.GameDuration(game.Mode),
                startGameAutomatically: true);
            Rooms.Open(game.Id, game.Mode, game.Map, settings,
                game.Players.Select(p => new MatchedPlayer(new Talvitec.Jas.Shared.Model.PlayerId(p.Id.Value), p.Data)).ToArray());
            game.Opened = true;
        }

        private sealed class Game
        {
            public readonly GameId Id;
            public readonly GameMode Mode;
            public readonly string Map;
            public readonly Stopwatch Since = Stopwatch.StartNew();
            public readonly List<Player> Players = new();
            public bool Opened;
            public BundleDto Data;

            public Game(GameId id, GameMode mode, string map)
            {
                Id = id;
                Mode = mode;
                Map = map;
            }

            public bool SquadsWhole => Players.Where(p => p.Squad.HasValue).GroupBy(p => p.Squad)
                .All(squad => squad.Count() >= squad.First().SquadSize);
        }

        private sealed class Player
        {
            public readonly PlayerId Id;
            public readonly MatchedPlayerData Data;
            public readonly Maybe<string> Squad;
            public readonly int SquadSize;
            public readonly MatchMakingTicket Ticket;
            public readonly Stopwatch LastPoll = Stopwatch.StartNew();

            public Player(PlayerId id, MatchedPlayerData data, Maybe<string> squad, int squadSize, MatchMakingTicket ticket)
            {
                Id = id;
                Data = data;
                Squad = squad;
                SquadSize = squadSize;
                Ticket = ticket;
            }
        }
    }
}
