using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Talvitec.Jas.Client.Applications.Managers.PlayerSettings;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.UI;
using Talvitec.Jas.Client.UI.LobbyMainScreen;
using Talvitec.Jas.Meta.Model;
using UnityEngine;
using Xunit;

namespace TalvitecJas.Tests.Lobby
{
    [Collection("Unity engine state")]
    public class LobbyMainScreenTests
    {
        /// <summary>
        /// The lobby main screen shows the current drop team; a tap on it opens the drop-team
        /// selection with one team a faction, the current one last; choosing another faction's team
        /// makes it the current faction, kept in the player's settings, and closes the selection.
        /// </summary>
        [Fact]
        public async Task DropTeamChosenOnTheMainScreenBecomesTheCurrentFaction()
        {
            using var app = await LobbyApp.StartToLobby();
            var settings = app.Di.Resolve<IManagerPlayerSettings>();
            Assert.Equal(Faction.Bastion, settings.SelectedFaction);

            app.Click("selectedDropTeamVariant", "button");
            await app.Frames(() => GameObject.Find("GuiDropTeamSelectionDialog_Mobile(Clone)") != null);
            var shown = ((GUIManager)app.Application.GuiManager).GetCurrentView(new List<string>());
            Assert.Equal(GuiMap.DropTeamSelectionDialog.PathToPrefab, shown.ViewDescription.PathToPrefab);
            var teams = ((ModelsComponentContainer)shown.Controller.ViewModel).Get<ModelComponentDictionaryComponentsContainer>("dropTeamItems").Model;
            Assert.Equal(Faction.Bastion.Name, teams.Keys.Last());
            Assert.Equal(3, teams.Count);

            teams[Faction.Hermit.Name].Get<ModelComponentClicked>("button").OnEvent.Dispatch(null, null);
            await app.Frames(() => GameObject.Find("GuiDropTeamSelectionDialog_Mobile(Clone)") == null);

            Assert.Equal(Faction.Hermit, settings.SelectedFaction);
        }

        /// <summary>
        /// Two presses of the battle button within its delay raise the battle once.
        /// </summary>
        [Fact]
        public async Task BattleButtonPressedTwiceRaisesTheBattleOnce()
        {
            using var app = await LobbyApp.StartToLobby();
            var gui = (GUIManager)app.Application.GuiManager;
            var above = new List<string>();
            while (gui.GetCurrentView(above).Controller is not GuiControllerMainScreen)
                above.Add(gui.GetCurrentView(above).ViewDescription.PathToPrefab);
            var screen = (GuiControllerMainScreen)gui.GetCurrentView(above).Controller;
            var battles = 0;
            screen.OnClickBattle.AddSubscription((_, _) => battles++);

            app.Click("GuiMainScreen_Mobile(Clone)", "buttonReady");
            app.Click("GuiMainScreen_Mobile(Clone)", "buttonReady");
            var later = Time.frameCount + 30;
            await app.Frames(() => Time.frameCount >= later);

            Assert.Equal(1, battles);
        }

        /// <summary>
        /// The lobby menu's tabs view, once uninitialised, no longer follows its model's tabs.
        /// </summary>
        [Fact]
        public async Task UninitialisedTabsViewLeavesItsModelsTabsAlone()
        {
            using var app = await LobbyApp.StartToLobby();
            var view = GameObject.Find("LobbyMenuControl_Mobile(Clone)").GetComponent<GuiViewDynamicSizeTabsContainer>();
            var model = view.Model;

            view.Uninit();
            model.Tabs.Clear();

            Assert.Empty(view.Tabs);
        }
    }
}
