using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using BehaviorDesigner.Runtime;
using Talvitec.Jas.Client;
using Talvitec.Jas.Client.Applications.Managers.PlayerSettings;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.MetaTutorial;
using Talvitec.Jas.Client.SceneManagement;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Shared.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Rpc;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Scene;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Simulation;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Tutorial;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Tutorial.Actions;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services.Network;
using Talvitec.Jas.Shared.Network.Messages;
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Meta.Engine.Core.Scripts.NeoLua;
using Talvitec.Meta.Engine.TestKit;
using UnityEngine;
using TalvitecJas.Tests.Meta;
using Xunit;
using GameId = Talvitec.Jas.Shared.Model.GameId;

namespace TalvitecJas.Tests.Battle
{
    [Collection("Unity engine state")]
    public class TutorialBattleTests
    {
        /// <summary>
        /// Signs in over the in-memory gateway; the meta server's game config gets the named bastion
        /// drop team tagged for bots, as predefined drop teams are, if one is given.
        /// </summary>
        internal static async Task<(JasPlayerManager, IPlayerManagerHighLevel)> SignIn(string botDropTeam = null)
        {
            var config = botDropTeam == null ? null : RoomTests.ConfigWith(
                "{\"id\": \"" + botDropTeam + "\", \"tags\": [\"bot\", \"bastion\"], " +
                "\"rows\": [{\"Slot\": 1, \"Character\": \"bastion_assault\", \"Weapon1\": \"gun_rifle\"}]}");

            var meta = await MetaClient.SignIn(gameConfigPath: config);
            return (meta.JasPlayerManager, meta.PlayerManager);
        }

        /// <summary>What Unity's deserializer does for a scene object's serialized private field.</summary>
        private static void Serialized(object target, string field, object value) =>
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic)!.SetValue(target, value);

        /// <summary>
        /// On a first run, TutorialStartService sets up the one-player tutorial room, which
        /// GameContainer starts in-process without bots; the player joins it in the tutorial mode on
        /// its scene, and the tutorial tree's first step, embedded by the scene's
        /// TutorialBehaviourController, spawns the player's character at its point.
        /// </summary>
        [Fact]
        public async Task FirstRunTutorialRoomStartsAndItsFirstStepSpawnsThePlayer()
        {
            var (manager, player) = await SignIn();
            Resources.RootFolder = GameResources.Folder;
            PlayerPrefs.DeleteAll();
            var settings = new ManagerPlayerSettings();
            var room = new Contexts();
            IClientToServerConnection connection;
            try
            {
                Assert.True(TutorialStartService.TryStart(player, settings, new CoreTutorialController(player, settings)));
                Assert.Equal(SimulationKind.WithoutGeneratedBots, GameRoomInfo.LocalNetworkSimulation);
                ContextsPool.Return(room);
                // As GameContainer.CreateConnection passes the flags for WithoutGeneratedBots.
                connection = SimulationConnection.Create(new GameId(GameRoomInfo.RoomId), player, manager,
                    GameRoomInfo.SceneName, false, false);
            }
            finally
            {
                GameRoomInfo.MinPlayersCount = GameRoomInfo.MaxPlayersCount = default;
                GameRoomInfo.WaitPlayersTime = default;
            }

            connection.EstablishConnection();
            var game = room.server.game;
            room.server.ReplaceGame(game.id, game.gameMode, game.map, true, true);
            RoomTests.AddSpawnPoints(room);
            var join = JoinRequest.Get();
            join.PlayerId = player.PlayerState.Id.Value;
            join.CheckSum = room.GetContextsCheckSum();
            connection.SendReliable(join);
            var joined = Assert.IsType<JoinResponse>(connection.Service().Single(m => m is JoinResponse));
            Assert.True(joined.Success.TryGet(out var success));
            // A reconnect joins again over the same connection and is answered as the first join.
            connection.SendReliable(join);
            Assert.True(Assert.IsType<JoinResponse>(connection.Service().Single(m => m is JoinResponse)).Success.HasValue);
            Assert.Equal(GameMode.Tutorial.Code, room.server.game.gameMode);
            Assert.Equal("BastionTutorial", room.server.game.map);

            var client = new Contexts();
            client.client.SetLocalPlayer(CcgActorId.ValueOf((int)success.ActorId));
            var spawnAt = new Vector3(3f, 0f, 4f);
            var point = new GameObject("TutorialSpawnPoint");
            point.transform.position = spawnAt;
            var step = new TutorialSpawnLocalPlayerAction();
            Serialized(step, "_spawnPoint", point.transform);
            Serialized(step, "_slotNumber", 1u);
            var tree = new GameObject("TutorialBehaviour");
            var behavior = tree.AddComponent<BehaviorTree>();
            behavior.RootTask = step;
            Serialized(tree.AddComponent<TutorialBehaviourController>(), "_behavior", behavior);
            var sendRpc = new ClientSendRpcSystem(client, connection);
            var sceneViews = new SceneSubViewInitSystem(client);
            try
            {
                BehaviorManager.instance.Tick(behavior);
                sendRpc.Execute();
                connection.Service();
            }
            finally
            {
                sceneViews.TearDown();
                UnityEngine.Object.Destroy(tree);
                UnityEngine.Object.Destroy(point);
            }

            var actor = room.server.GetEntityWithActor(CcgActorId.ValueOf((int)success.ActorId));
            Assert.True(actor.hasSpawnedCharacter);
            var character = room.server.GetEntityWithEntityIdentity(actor.spawnedCharacter.CharacterId);
            Assert.Equal(spawnAt, character.position.value);
        }

        /// <summary>
        /// As shipped, a new player's first run starts the tutorial battle; once completed, it is
        /// kept on the meta server, so later runs skip it without the local flag.
        /// </summary>
        [Fact]
        public async Task TutorialStartsOnceAndStaysCompletedOnTheMetaServer()
        {
            Resources.RootFolder = GameResources.Folder;
            var meta = await MetaClient.SignIn();
            PlayerPrefs.DeleteAll();
            var settings = new ManagerPlayerSettings();
            var tutorial = new CoreTutorialController(meta.PlayerManager, settings);

            Assert.True(TutorialStartService.TryStart(meta.PlayerManager, settings, tutorial));
            GameRoomInfo.MinPlayersCount = GameRoomInfo.MaxPlayersCount = default;
            GameRoomInfo.WaitPlayersTime = default;
            tutorial.MarkCoreTutorialAsCompleted();

            PlayerPrefs.DeleteAll();
            for (var i = 0; i < 100 && !tutorial.IsCoreTutorialCompleted(); i++)
            {
                await Task.Delay(10);
            }
            Assert.False(TutorialStartService.TryStart(meta.PlayerManager, settings, tutorial));
        }
    }
}
