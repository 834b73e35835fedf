using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using MetaServer;
using Talvitec.Jas.Client;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.MatchMaking;
using Talvitec.Jas.Client.Network;
using Talvitec.Jas.Client.Settings;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Shared;
using Talvitec.Jas.Shared.MatchMaking;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services.Network;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services.SystemEvents;
using Talvitec.Meta.Engine.Api.Commons.Serialization.Json;
using Talvitec.Meta.Engine.Api.Protocol;
using Talvitec.Meta.Engine.Client;
using Talvitec.Meta.Engine.Commons.Serialization;
using Talvitec.Meta.Engine.Core.Auth;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Transport;
using TalvitecJas.Tests.Meta;
using Xunit;
using PlayerId = Talvitec.Jas.Shared.Model.PlayerId;

namespace TalvitecJas.Tests.Battle
{
    /// <summary>
    /// On the game server: clients signed in to the meta server stand-in on loopback are
    /// matched by the client's MatchMakingService and join the game's room on the battle server over
    /// the client's LiteNetLib connection.
    /// </summary>
    [Collection("Unity engine state")]
    public sealed class BattleServerTests : IDisposable
    {
        private readonly GatewayServer _server;

        public BattleServerTests()
        {
            _server = MetaClient.Server();
            _server.Matchmaking.Rooms.Start(0);
        }

        public void Dispose() => _server.Dispose();

        private async Task<(IMetaApi, JasPlayerManager, JasPlayer)> SignIn()
        {
            var transport = new GatewayTransport("127.0.0.1", _server.Port, MsgPackSerializer.Instance, new DefaultTypeRegistry(),
                new RcpCodeResolver(), TimeSpan.FromSeconds(5), ChannelCompression.Lz4, null, 3 * 1024 * 1024);
            var cache = new GameConfigCache(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")), GameEnvironmentKind.Local);
            var gatewayClient = new GatewayClient(transport, JsonSerializer.Instance, cache);
            var metaApi = new AutoReconnectMetaApi(transport, gatewayClient, new PlayerManager(gatewayClient, cache));
            var manager = new JasPlayerManager(metaApi);
            return (metaApi, manager, await manager.Auth(new AuthFactors(new IAuthFactor[] { InternalAuthFactor.Generate() })));
        }

        private static Task<MatchedGame> Match((IMetaApi MetaApi, JasPlayerManager Manager, JasPlayer Player) client, CancellationToken cancel = default)
        {
            var (metaApi, manager, player) = client;
            var config = manager.GetConfig();
            return new MatchMakingService(metaApi, new ClientVersion("1.0.0")).MatchPlayer(config.Version,
                new PlayerId(player.Id.Value), player.Name, 5, 1, Maybe<SquadData>.None, Maybe<Talvitec.Jas.Meta.Model.Leagues.LeaguesPlayerTrait.PlayerDivision>.None,
                Maybe<string>.None, Maybe<string>.None, new Dictionary<string, int>(),
                StartDropTeam.Create(config.Value, "tutorial_bastion").Instance, cancel);
        }

        /// <summary>
        /// Joins the matched game's room as the battle's network events provider does: it connects,
        /// sends the join and reports the actor the room gave the player.
        /// </summary>
        private static async Task<CcgClientConnected> Join(MatchedGame game, JasPlayer player)
        {
            var connection = new LiteNetLibClientToServerConnection(game.GameServer.Address, game.GameServer.Port);
            var events = new CcgNetworkEventsProvider(Maybe.Some(game.GameId), game.GameMode, game.Map, new PlayerId(player.Id.Value),
                player.Name, 1, 10, 5, 30, connection, null, null, new Contexts().GetContextsCheckSum());
            for (var i = 0; i < 500; i++)
            {
                var connected = events.ReceiveNetworkEvents().OfType<CcgClientConnected>().FirstOrDefault();
                if (connected != null)
                    return connected;
                await Task.Delay(10);
            }

            return null;
        }

        /// <summary>
        /// Two players asking at once are matched into one game on the battle server, whose room
        /// takes both of them, each with an actor of its own.
        /// </summary>
        [Fact]
        public async Task TwoPlayersAreMatchedIntoOneRoomOnTheBattleServer()
        {
            var first = await SignIn();
            var second = await SignIn();

            var games = await Task.WhenAll(Match(first), Match(second)).WaitAsync(TimeSpan.FromSeconds(20));

            Assert.Equal(games[0].GameId, games[1].GameId);
            Assert.Equal(_server.Matchmaking.Rooms.Port, games[0].GameServer.Port);
            Assert.Equal("BastionTerminal", games[0].Map);
            var joined = new[] { await Join(games[0], first.Item3), await Join(games[1], second.Item3) };
            Assert.All(joined, connected => Assert.Equal(games[0].GameId, connected.GameId));
            Assert.NotEqual(joined[0].ActorId, joined[1].ActorId);
        }

        /// <summary>A player who cancels on the waiting screen stops matching: no game comes.</summary>
        [Fact]
        public async Task CancelledMatchingEndsWithoutAGame()
        {
            var player = await SignIn();
            using var cancel = new CancellationTokenSource(TimeSpan.FromSeconds(1));

            await Assert.ThrowsAnyAsync<OperationCanceledException>(() => Match(player, cancel.Token));
        }

        /// <summary>
        /// A player who cancels while waiting between the polls is taken out of the game it waited in on the meta
        /// server, which then holds no waiting game.
        /// </summary>
        [Fact]
        public async Task CancelBetweenPollsTakesThePlayerOutOfTheWaitingGame()
        {
            var player = await SignIn();
            using var cancel = new CancellationTokenSource(TimeSpan.FromSeconds(1.5));
            await Assert.ThrowsAnyAsync<OperationCanceledException>(() => Match(player, cancel.Token));

            var games = (System.Collections.IList)typeof(Matchmaking).GetField("_games", BindingFlags.NonPublic | BindingFlags.Instance)!
                .GetValue(_server.Matchmaking);
            for (var i = 0; i < 100 && games.Count > 0; i++)
                await Task.Delay(10);
            Assert.Empty(games);
        }
    }
}
