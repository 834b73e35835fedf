using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using LiteNetLib;
using Talvitec.Jas.Client;
using Talvitec.Jas.Client.Applications.Managers.DeveloperTools;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.Network;
using Talvitec.Jas.Client.UI.MainMenu;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Simulation;
using Talvitec.Jas.Shared.Network;
using TalvitecJas.Tests.Meta;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace TalvitecJas.Tests.Battle
{
    [Collection("Unity engine state")]
    public class DirectBattleTests
    {
        private static readonly FieldInfo CommandLine =
            typeof(Environment).GetField("s_commandLineArgs", BindingFlags.Static | BindingFlags.NonPublic)!;

        /// <summary>Runs the start as if the process had been given these arguments.</summary>
        private static bool StartWith(IPlayerManagerHighLevel player, params string[] args)
        {
            var original = Environment.GetCommandLineArgs();
            CommandLine.SetValue(null, args);
            try
            {
                return StartGameWithCommandLine.Do(player);
            }
            finally
            {
                CommandLine.SetValue(null, original);
            }
        }

        /// <summary>
        /// "--room" with a map, a port and a drop team sends the client straight into that
        /// battle: GameRoomInfo names the room, its scene and the drop team, and the connection
        /// GameContainer makes for a battle that is not simulated reaches the game server on that
        /// port with the client's key. A flag without its value is refused as the start's parsing refuses it.
        /// </summary>
        [Fact]
        public async Task RoomArgumentsLeadToThatRoomOnTheNamedGameServer()
        {
            var (_, player) = await TutorialBattleTests.SignIn("scenario_bastion");
            var accepted = false;
            var listener = new EventBasedNetListener();
            listener.ConnectionRequestEvent += request => accepted = request.AcceptIfKey(ClientConnectionKey.Value) != null;
            var gameServer = new NetManager(listener);
            Assert.True(gameServer.Start(0));
            try
            {
                Assert.True(StartWith(player, "Player", "--room", "r1", "--map", "forest",
                    "--port", gameServer.LocalPort.ToString(), "--dropteam", "scenario_bastion"));
                Assert.Equal("r1", GameRoomInfo.RoomId);
                Assert.Equal("forest", GameRoomInfo.SceneName);
                Assert.Equal(GameMode.BeaconRush, GameRoomInfo.GameMode);
                Assert.Equal(SimulationKind.None, GameRoomInfo.LocalNetworkSimulation);
                Assert.Equal("bastion_assault", GameRoomInfo.DropTeam.Instance.Members.Values.Single().Character.Id.Value);

                using var connection = new LiteNetLibClientToServerConnection(GameRoomInfo.ServerAddress, GameRoomInfo.ServerPort);
                connection.EstablishConnection();
                for (var i = 0; i < 300 && !accepted; i++)
                {
                    gameServer.PollEvents();
                    await Task.Delay(10);
                }
            }
            finally
            {
                gameServer.Stop();
            }

            Assert.True(accepted);
            Assert.Throws<IndexOutOfRangeException>(() => StartWith(player, "Player", "--room"));
        }

        /// <summary>Without "--room" nothing is set up: the start goes on to the tutorial check and the lobby.</summary>
        [Fact]
        public void ArgumentsWithoutARoomLeaveTheStartToTheLobby()
        {
            GameRoomInfo.RoomId = null;

            Assert.False(StartWith(null, "Player", "--map", "forest", "--port", "9051"));
            Assert.Null(GameRoomInfo.RoomId);
        }

        /// <summary>The debug start menu offers the config's predefined drop teams, the first one chosen.</summary>
        [Fact]
        public async Task MainMenuOffersTheConfigsDropTeams()
        {
            var player = (await MetaClient.SignIn()).PlayerManager;
            var holder = new GameObject();
            holder.SetActive(false);
            var window = holder.AddComponent<MainMenuWindow>();
            window.dropTeam = holder.AddComponent<Dropdown>();
            window.dropTeam.captionText = holder.AddComponent<Text>();
            window.playerManager = player;

            window.Init();

            Assert.Equal(player.Config().PredefinedDropTeams.Keys, window.dropTeam.options.Select(option => option.text));
            Assert.Equal(window.dropTeam.options[0].text, window.dropTeam.captionText.text);
            UnityEngine.Object.Destroy(holder);
        }
    }
}
