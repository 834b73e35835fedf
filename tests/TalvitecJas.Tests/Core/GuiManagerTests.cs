/*
 * Opens the GUI map's pop-up through the GUI manager of a full app container. It checks that the
 * manager reports this pop-up as current, with the right controller, prefab and localized title.
 * It then closes the pop-up and finds the version screen current again.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.UI;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Client.UI.LobbyMainScreen;
using TalvitecJas.Tests.App;
using TMPro;
using Xunit;

namespace TalvitecJas.Tests.Core
{
    [Collection("Unity engine state")]
    public class GuiManagerTests
    {
        [Fact]
        public void PopUpFromGuiMapIsBoundShownAndClosed()
        {
            var app = new AppContainer().Application;
            var gui = (GUIManager)app.GuiManager;
            var dialog = gui.ShowPopup(app.Localization, "error_title", "error_message", "ok");

            var shown = gui.GetCurrentView(new List<string>());
            Assert.Same(dialog, shown.Controller);
            Assert.Equal(GuiMap.PopUpDialog.PathToPrefab, shown.ViewDescription.PathToPrefab);
            var view = (GuiComponentedView)shown.View;
            Assert.True(view.gameObject.activeInHierarchy);
            // Passing true includes inactive children, so the title is found even if its text
            // object is not active.
            Assert.Contains(app.Localization.GetTranslate("error_title"), Array.ConvertAll(view.GetComponentsInChildren<TMP_Text>(true), text => text.text));

            gui.CloseCurrentDialog();

            // The version screen is current after the close, so the pop-up was stacked on top of
            // it rather than replacing it.
            Assert.Equal(GuiMap.VersionScreen.PathToPrefab, gui.GetCurrentView(new List<string>()).ViewDescription.PathToPrefab);
        }
    }
}
