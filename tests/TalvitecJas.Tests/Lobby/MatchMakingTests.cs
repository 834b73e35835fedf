using System.Threading.Tasks;
using Talvitec.Jas.Client;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Commands;
using Talvitec.Jas.Meta.Model.Commands.Cheats;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Simulation;
using UnityEngine;
using Xunit;

namespace TalvitecJas.Tests.Lobby
{
    [Collection("Unity engine state")]
    public class MatchMakingTests
    {
        /// <summary>
        /// In the lobby the player presses the battle button; the go-to-battle checks pass,
        /// the waiting screen shows, and a new player (under the config's bots-only battles) is
        /// matched into a simulated first battle on a map from the config, which the lobby loads.
        /// </summary>
        [Fact]
        public async Task BattleButtonLeadsANewPlayerThroughTheWaitingScreenIntoASimulatedFirstBattle()
        {
            using var app = await LobbyApp.StartToLobby();
            GameRoomInfo.RoomId = null;
            var waitingScreenShown = false;

            app.Click("GuiMainScreen_Mobile(Clone)", "buttonReady");
            await app.Frames(() =>
            {
                waitingScreenShown |= GameObject.Find("GuiWaitingPlayersScreen(Clone)") != null;
                return GameRoomInfo.RoomId != null;
            });

            Assert.True(waitingScreenShown);
            Assert.StartsWith("SIM_", GameRoomInfo.RoomId);
            Assert.Equal(SimulationKind.FirstBattles, GameRoomInfo.LocalNetworkSimulation);
            Assert.Equal("BastionTerminal", GameRoomInfo.SceneName);
        }

        /// <summary>
        /// After a cancelled matchmaking the battle button leads into the battle once: the lobby hands the match on to
        /// one loading, which reaches the battle's spawn screen.
        /// </summary>
        [Fact]
        public async Task AfterACancelTheBattleButtonLeadsIntoTheBattle()
        {
            using var app = await LobbyApp.StartToLobby();
            app.Click("GuiMainScreen_Mobile(Clone)", "buttonReady");
            await app.Frames(() => GameObject.Find("GuiWaitingPlayersScreen(Clone)") != null);
            app.Click("GuiWaitingPlayersScreen(Clone)", "backButton");
            await app.Frames(() => GameObject.Find("GuiWaitingPlayersScreen(Clone)") == null);

            app.Click("GuiMainScreen_Mobile(Clone)", "buttonReady");
            await app.Frames(() => GameObject.Find("GuiSpawnScreen_Mobile(Clone)") != null);
        }

        /// <summary>
        /// A player owning characters but with an empty drop-team slot (the initial character taken off) is held on the "not all
        /// slots assigned" dialog; matchmaking starts only once the player chooses to fight anyway.
        /// </summary>
        [Fact]
        public async Task EmptySlotHoldsTheBattleUntilThePlayerChoosesToFightAnyway()
        {
            using var app = await LobbyApp.StartToLobby();
            await app.Run(app.PlayerManager.ExecuteCommand(new GrantAllCharactersCheatCommand()));
            app.PlayerManager.PlayerState.DropTeams.GetSlot(Faction.Bastion, 0).TryGetEquipment(out var initial);
            await app.Run(app.PlayerManager.ExecuteCommand(new UnEquipCharacterCommand(initial)));
            GameRoomInfo.RoomId = null;

            app.Click("GuiMainScreen_Mobile(Clone)", "buttonReady");
            await app.Frames(() => GameObject.Find("GuiNonAllSlotAssignedDialog(Clone)") != null);
            var later = Time.frameCount + 30;
            await app.Frames(() => Time.frameCount >= later);
            Assert.Null(GameObject.Find("GuiWaitingPlayersScreen(Clone)"));

            app.Click("GuiNonAllSlotAssignedDialog(Clone)", "buttonGoToBattle");
            await app.Frames(() => GameRoomInfo.RoomId != null);
            Assert.Null(GameObject.Find("GuiNonAllSlotAssignedDialog(Clone)"));
        }
    }
}
