using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using MetaServer;
using Talvitec.Jas.Client;
using Talvitec.Jas.Client.Settings;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Commands;
using Talvitec.Jas.Shared.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Simulation;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services.Network;
using Talvitec.Jas.Shared.Model;
using Talvitec.Jas.Shared.Network;
using UnityEngine;
using Talvitec.Jas.Shared.Network.Messages;
using Talvitec.Meta.Engine.Api.Commons.Serialization.Json;
using Talvitec.Meta.Engine.Api.Protocol.Player;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Meta.Engine.Core.Scripts.NeoLua;
using Talvitec.Meta.Engine.TestKit;
using Talvitec.Meta.Engine.Transport;
using TalvitecJas.Tests.Meta;
using Xunit;

namespace TalvitecJas.Tests.Battle
{
    [Collection("Unity engine state")]
    public class RoomTests
    {
        /// <summary>The meta gateway as the client sends to it, keeping the last battle result it took.</summary>
        internal sealed class SavedGameResult : IGatewayTransport
        {
            public static SaveGameResultCommand Last;
            private readonly IGatewayTransport _gateway;

            public SavedGameResult(IGatewayTransport gateway) => _gateway = gateway;
            public bool Connected => _gateway.Connected;
            public Task Connect() => _gateway.Connect();
            public void Disconnect() => _gateway.Disconnect();
            public Task Ping() => _gateway.Ping();
            public void Dispose() => _gateway.Dispose();

            public event Action<object, DateTime> OnNotification
            {
                add => _gateway.OnNotification += value;
                remove => _gateway.OnNotification -= value;
            }

            public async Task<TResponse> Send<TRequest, TResponse>(TRequest request, TimeSpan? requestTimeout = null)
            {
                var response = await _gateway.Send<TRequest, TResponse>(request, requestTimeout);
                if (request is ExecuteCommandRpc.Request { CommandType: nameof(SaveGameResultCommand) } command)
                    Last = JsonSerializer.Instance.Deserialize<SaveGameResultCommand>(command.CommandBytes);
                return response;
            }
        }

        /// <summary>The meta server's game config (its bots' drop team included) with a short team battle.</summary>
        private static string WithBotDropTeam() => ConfigWith(
            "{\"id\": \"Settings\", \"rows\": [{\"name\": \"TDM.Duration\", \"value\": \"10s\"}]}");

        /// <summary>The meta server's game config plus the given blueprints, written to a file of its own.</summary>
        internal static string ConfigWith(params string[] extraBlueprints)
        {
            var blueprints = JsonNode.Parse(File.ReadAllText(GameConfigFile.DefaultPath))!.AsArray();
            foreach (var blueprint in extraBlueprints)
            {
                blueprints.Add(JsonNode.Parse(blueprint));
            }
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".json");
            File.WriteAllText(path, blueprints.ToJsonString());
            return path;
        }

        /// <summary>
        /// A first battle as GameContainer starts it: the player against generated bots in the
        /// in-process room, whose contexts are the pooled ones it takes. The player has asked to join.
        /// </summary>
        internal static async Task<(Contexts, IClientToServerConnection, JasPlayer)> StartFirstBattle(string checkSum = null)
        {
            var meta = await MetaClient.SignIn(gameConfigPath: WithBotDropTeam());
            var player = meta.PlayerManager.PlayerState;
            GameRoomInfo.DropTeam = StartDropTeam.Create(meta.JasPlayerManager.GetConfig().Value, "bastion_bots");
            GameRoomInfo.GameMode = GameMode.TeamDeathMatch;
            var contexts = new Contexts();
            ContextsPool.Return(contexts);

            IClientToServerConnection connection = SimulationConnection.Create(new GameId("first-battle"), meta.PlayerManager, meta.JasPlayerManager,
                "map", generateBots: true, sendGameResultToServer: true);
            connection.EstablishConnection();
            // The client's upload of its scene and meta data, which the room waits for before it runs on.
            var game = contexts.server.game;
            contexts.server.ReplaceGame(game.id, game.gameMode, game.map, true, true);
            var join = JoinRequest.Get();
            join.PlayerId = player.Id.Value;
            join.CheckSum = checkSum ?? contexts.GetContextsCheckSum();
            connection.SendReliable(join);
            return (contexts, connection, player);
        }

        /// <summary>The scene's spawn points, as the client uploads them with its meta data.</summary>
        internal static void AddSpawnPoints(Contexts contexts)
        {
            foreach (var team in Team.PlayerTeamList)
            {
                var point = contexts.meta.CreateEntity();
                point.AddPosition(Vector3.zero);
                point.AddDirection(Vector3.forward);
                point.AddSpawnPoint(0);
                point.AddMetaId(new MetaId((uint)team.Id + 1));
                point.AddTeam(team);
            }
        }

        /// <summary>
        /// The first battle with the spawn points and whatever else <paramref name="upload"/> adds to the client's meta
        /// upload, and the player's character spawned from its drop team's first slot.
        /// </summary>
        internal static async Task<(Contexts, IClientToServerConnection, ServerEntity)> StartAndSpawn(Action<Contexts> upload = null)
        {
            var (contexts, connection, player) = await StartFirstBattle();
            AddSpawnPoints(contexts);
            upload?.Invoke(contexts);
            connection.Service();
            var actor = contexts.server.GetEntityWithSrvPlayerIdentity(new Talvitec.Jas.Shared.Model.PlayerId(player.Id.Value));
            var spawn = SpawnRequest.Get();
            spawn.SlotNumber = 1;
            connection.SendReliable(spawn);
            connection.Service();
            connection.Service();
            return (contexts, connection, actor);
        }

        /// <summary>
        /// The generated bots join the first battle; time runs fast until the game ends by
        /// time and the player's statistic goes to the meta server.
        /// </summary>
        [Fact]
        public async Task FirstBattleWithBotsEndsByTimeAndSavesThePlayersResult()
        {
            SavedGameResult.Last = null;
            var (contexts, connection, player) = await StartFirstBattle();
            TimeScale.Value = 5f;
            try
            {
                // An earlier test's battle may still be saving its result: this one is the player's.
                var clock = Stopwatch.StartNew();
                while (SavedGameResult.Last?.GameStatistics.FirstOrDefault()?.playerId != player.Id.Value && clock.Elapsed < TimeSpan.FromSeconds(20))
                {
                    connection.Service();
                    await Task.Delay(1);
                }
            }
            finally
            {
                TimeScale.Value = 1f;
            }

            Assert.Equal(GameStates.EndBattle, contexts.server.gameEntity.gameState.state);
            Assert.Equal(9, contexts.server.GetEntities().Count(e => e.hasActor && e.hasBot));
            var statistic = Assert.Single(SavedGameResult.Last.GameStatistics);
            Assert.Equal(player.Id.Value, statistic.playerId);
            Assert.Equal("bastion_assault", statistic.characterIdFromPlayerDropTeam);
        }

        /// <summary>
        /// The player spawns its drop-team character at its team's point and dies; the dead
        /// character's slot refuses a respawn and the drop team is on cooldown until it runs out.
        /// </summary>
        [Fact]
        public async Task DeathBlocksTheSlotAndPutsTheDropTeamOnCooldown()
        {
            var (contexts, connection, actor) = await StartAndSpawn();
            var dropTeam = contexts.server.GetEntities().Single(e => e.isDropTeam && e.ownerId.Value == actor.actor.ActorId);
            void Send(INetworkMessage message) { connection.SendReliable(message); connection.Service(); connection.Service(); }
            SpawnRequest Spawn() { var request = SpawnRequest.Get(); request.SlotNumber = 1; return request; }

            Assert.True(actor.hasSpawnedCharacter);
            Send(CheatKillSelf.Get());
            Send(Spawn());
            Assert.False(actor.hasSpawnedCharacter);
            Assert.True(dropTeam.hasSimpleCooldown);

            // About 7 seconds in one tick: past the 5-second cooldown, short of the 10-second game.
            TimeScale.Value = 70f;
            try
            {
                await Task.Delay(100);
                connection.Service();
            }
            finally
            {
                TimeScale.Value = 1f;
            }
            Assert.False(dropTeam.hasSimpleCooldown);
        }

        /// <summary>A client built against other contexts is refused with the reason, and nobody joins.</summary>
        [Fact]
        public async Task JoinWithAnotherContextsCheckSumIsRefused()
        {
            var (contexts, connection, _) = await StartFirstBattle("other");

            var reply = Assert.IsType<JoinResponse>(Assert.Single(connection.Service()));

            Assert.True(reply.Error.TryGet(out var error));
            Assert.Equal("WRONG_CHECK_SUM", error.Message);
            Assert.DoesNotContain(contexts.server.GetEntities(), e => e.hasSrvPlayerIdentity);
        }
    }
}
