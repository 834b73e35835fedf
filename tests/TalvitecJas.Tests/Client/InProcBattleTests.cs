using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Talvitec.Jas.Client;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.DropTeams;
using Talvitec.Jas.Client.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Client.CoreGameplay.Ecs.Systems;
using Talvitec.Jas.Client.Features.Cheats;
using Talvitec.Jas.Shared.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DeltaCompression;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DropTeam;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Rpc;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Simulation;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Systems;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Systems.Client;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services.Network;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services.SystemEvents;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using TalvitecJas.Tests.Battle;
using TalvitecJas.Tests.Meta;
using Xunit;
using GameId = Talvitec.Jas.Shared.Model.GameId;
using PlayerId = Talvitec.Jas.Shared.Model.PlayerId;

namespace TalvitecJas.Tests.Client
{
    [Collection("Unity engine state")]
    public class InProcBattleTests
    {
        /// <summary>A client joined to the room as CcgNetworkGame.ServiceJoin joins it.</summary>
        private sealed class JoinedClient
        {
            public JasPlayer Player;
            public Contexts Room;
            public Contexts Client;
            public Game Game;
            public CcgActorId ActorId;

            /// <summary>One frame of the player loop: the room is serviced from the client's own systems.</summary>
            public async Task Frames(int count, Func<bool> until = null)
            {
                for (var i = 0; i < count && (until == null || !until()); i++)
                {
                    UnityEngine.LowLevel.EngineLoop.Frame(0.05f);
                    Game.Execute();
                    await Task.Delay(1);
                }
            }
        }

        /// <summary>
        /// Signs in over the meta server's in-memory gateway, fills GameRoomInfo for a
        /// one-player free-for-all, and joins the in-process room built by SimulationConnection
        /// through CcgNetworkEventsProvider; the room takes the pooled contexts returned here.
        /// </summary>
        private static async Task<JoinedClient> Join()
        {
            var signedIn = await MetaClient.SignIn();
            var player = signedIn.PlayerManager.PlayerState;

            const string map = "forest";
            // A new player owns no character yet: its drop team is built here from the config's first one.
            var character = MatchedPlayerDropTeamCharacter.Create(player.Config.Value.Characters.Keys.First(),
                ItemId.ValueOf("1"), 1, Array.Empty<(int, int)>());
            GameRoomInfo.DropTeam = StartDropTeam.Create(MatchedPlayerDropTeam.Create(new[]
            {
                (SlotNumber.First, MatchedPlayerDropTeamMember.Create(character, new Dictionary<SlotNumber, MatchedPlayerDropTeamWeapon>()))
            }), Faction.All.First());
            GameRoomInfo.GameMode = GameMode.FreeForAll;
            GameRoomInfo.MinPlayersCount = Maybe.Some(1);
            GameRoomInfo.WaitPlayersTime = Maybe.Some(TimeSpan.Zero);
            var room = new Contexts();
            ContextsPool.Return(room);
            var gameId = new GameId(Guid.NewGuid().ToString("N"));
            var connection = SimulationConnection.Create(gameId, signedIn.PlayerManager, signedIn.JasPlayerManager, map, false, true);
            // The room has read its settings; the shared static state goes back for other tests.
            GameRoomInfo.MinPlayersCount = default;
            GameRoomInfo.WaitPlayersTime = default;
            var events = new CcgNetworkEventsProvider(Maybe.Some(gameId), GameMode.FreeForAll, map,
                new PlayerId(player.Id.Value), player.Name, 1, 10, 0, 30, connection, null, null,
                new Contexts().GetContextsCheckSum());

            for (var i = 0; i < 10; i++)
            {
                var received = events.ReceiveNetworkEvents().ToList();
                if (received.OfType<CcgClientConnected>().FirstOrDefault() is not { } connected)
                {
                    continue;
                }

                var client = new Contexts();
                var time = new TimeService();
                var eventsService = new NetworkGameSystemEventsService(events, Array.Empty<ICcgSystemEvent>(),
                    received.SkipWhile(e => e != connected).ToList());
                var game = new Game(gameId, GameMode.FreeForAll, map, connected.ActorId,
                    contexts => ClientPipeline(gameId, contexts, connection, time, connected.ActorId, eventsService),
                    time, new StatisticsService(), client);
                // Stands for the map's meta and scene data the client loads from its resources.
                var meta = client.meta.CreateEntity();
                meta.AddMetaId(new MetaId(1));
                meta.AddPosition(UnityEngine.Vector3.zero);
                var scene = client.client.CreateEntity();
                scene.AddPosition(UnityEngine.Vector3.zero);
                scene.AddReplication<PositionComponent>(ReplicationKind.Init);
                game.Init();
                return new JoinedClient { Player = player, Room = room, Client = client, Game = game, ActorId = connected.ActorId };
            }

            throw new Xunit.Sdk.XunitException("No join response");
        }

        /// <summary>The phases of CcgNetworkGame.CreateGameSystems a battle without views needs: state in, input, sending.</summary>
        private static ClientExecutionPipeline ClientPipeline(GameId gameId, Contexts client, IClientToServerConnection connection,
            ITimeService time, CcgActorId actorId, ISystemEventsService eventsService)
        {
            var pipeline = new ClientExecutionPipeline(gameId, client, new List<IExecutionPipelineModule>());
            pipeline.Add(new ClientHandleDeltaNetSyncSystem(client));
            pipeline.Add(new ProcessSystemEventsSystem(client, eventsService, time));
            pipeline.Add(new ClientRegisterActorSystem(client, actorId));
            pipeline.Add(new ClientApplyPlayerInputSystem(client, actorId));
            pipeline.Add(ClientBotSystems.Create(client, new ManagerClientBots(client.client)));
            var frames = new NetSyncStateFrameSequence();
            pipeline.Add(new ClientToServerReplicationScope(connection, time, new AiClientConfigureReplication(client),
                new ReplicateMetaDataFromClientToServer(client, connection, frames),
                new ReplicateClientStateToServerSystem(client, time, connection, frames, actorId),
                new ClientSendRpcSystem(client, connection), 0.05f));
            return pipeline;
        }

        /// <summary>
        /// C24: the joined client receives its actor and drop team from the room, and the player's
        /// input (move and fire) reaches the server's actor; C34: a bot the console requests spawns in the room.
        /// </summary>
        [Fact]
        public async Task JoinedClientReceivesItsActorAndItsInputReachesTheServer()
        {
            var joined = await Join();
            await joined.Frames(200, () => joined.Client.server.GetEntityWithActor(joined.ActorId) != null);

            Assert.True(joined.Client.server.GetEntityWithActor(joined.ActorId).isOnline);
            Assert.Contains(joined.Client.server.GetEntities(), e => e.isDropTeam);

            joined.Client.input.CreateEntity().AddUpdatePlayerInputEvent(UnityEngine.Vector2.right, UnityEngine.Vector2.up,
                true, false, false, false, false, false, false);
            var onServer = joined.Room.server.GetEntityWithActor(joined.ActorId);
            await joined.Frames(200, () => onServer.hasInput && onServer.input.TriggerPressed);

            Assert.True(onServer.input.TriggerPressed);
            Assert.Equal(UnityEngine.Vector2.right, onServer.input.MoveDirection);

            var botPosition = new UnityEngine.Vector3(3, 0, 3);
            new ManagerClientBots(joined.Client.client).RequestNewBot(new DropTeamMemberData("",
                joined.Player.Config.Value.Characters.Keys.First().Value, 1, Array.Empty<string>()), new Team(2), botPosition);
            bool BotSpawned() => joined.Room.server.GetEntities().Any(e => e.hasCharacter && e.hasPosition && e.position.value == botPosition);
            await joined.Frames(200, BotSpawned);
            Assert.True(BotSpawned());
        }

        /// <summary>
        /// C25: with time run fast, the free-for-all ends by time; the client sees the end of the
        /// battle and the room hands the result to its game-server client, which saves it on the
        /// meta server.
        /// </summary>
        [Fact]
        public async Task BattleEndedByTimeReachesTheClientAndItsResultTheMetaServer()
        {
            var joined = await Join();
            RoomTests.SavedGameResult.Last = null;
            TimeScale.Value = 100f;
            try
            {
                await joined.Frames(20000, () => RoomTests.SavedGameResult.Last != null
                    && joined.Client.server.gameEntity is { hasGameState: true } game && game.gameState.state == GameStates.EndBattle);
            }
            finally
            {
                TimeScale.Value = 1f;
            }

            Assert.Equal(GameStates.EndBattle, joined.Client.server.gameEntity.gameState.state);
            Assert.NotNull(RoomTests.SavedGameResult.Last);
        }
    }
}
