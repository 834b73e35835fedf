/*
 * Plays the nickname flow through the lobby UI. It opens the change-name dialog from the player
 * panel, submits a blank name and waits for the error pop-up, then submits a real name. Each wait
 * polls frames until a named object appears or disappears, so the test follows the UI rather than
 * fixed delays.
 */
using System.Threading.Tasks;
using TalvitecJas.Tests.Lobby;
using TMPro;
using UnityEngine;
using Xunit;

namespace TalvitecJas.Tests.Meta
{
    [Collection("Unity engine state")]
    public class NicknameTests
    {
        /// <summary>
        /// In the lobby's dialog: an empty name is refused on screen, and the next accept sends
        /// the typed name, which the panel then shows.
        /// </summary>
        [Fact]
        public async Task AnEmptyNameIsRefusedAndTheNextAcceptRenames()
        {
            using var app = await LobbyApp.StartToLobby();
            app.Click("LobbyPlayerPanelMobile(Clone)", "playerInfoWidget/button");
            await app.Frames(() => GameObject.Find("GuiChangeNicknameDialog(Clone)") != null);
            var input = GameObject.Find("GuiChangeNicknameDialog(Clone)").transform.Find("nameInput").GetComponent<TMP_InputField>();

            // A single space stands for the empty name; the dialog stays open afterwards, so the
            // same input field is reused.
            input.text = " ";
            app.Click("GuiChangeNicknameDialog(Clone)", "acceptButton");
            await app.Frames(() => GameObject.Find("GuiPopUpDialog(Clone)") != null);
            input.text = "Nova";
            app.Click("GuiChangeNicknameDialog(Clone)", "acceptButton");
            // The dialog closing is the sign that the rename was accepted.
            await app.Frames(() => GameObject.Find("GuiChangeNicknameDialog(Clone)") == null);

            Assert.Equal("Nova", app.PlayerManager.PlayerState.Name);
            Assert.Equal("Nova", GameObject.Find("LobbyPlayerPanelMobile(Clone)").transform.Find("playerInfoWidget/nickname").GetComponent<TMP_Text>().text);
        }
    }
}
