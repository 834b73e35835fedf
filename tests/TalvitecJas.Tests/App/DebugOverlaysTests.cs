using System.Collections.Generic;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.UI;
using Talvitec.Jas.Client.UI.GuiSystem;
using TMPro;
using Xunit;

namespace TalvitecJas.Tests.App
{
    /// <summary>Debug overlays.</summary>
    [Collection("Unity engine state")]
    public class DebugOverlaysTests
    {
        /// <summary>
        /// The application container opens the version screen (DebugInfoManager) on the system
        /// layer, showing the build info that ships in Resources.
        /// </summary>
        [Fact]
        public void ApplicationContainerShowsTheVersionScreenWithTheBuildInfo()
        {
            var app = new AppContainer().Application;

            var shown = ((GUIManager)app.GuiManager).GetCurrentView(new List<string>());
            Assert.Equal(GuiMap.VersionScreen.PathToPrefab, shown.ViewDescription.PathToPrefab);
            var text = ((GuiComponentedView)shown.View).GetComponentInChildren<TMP_Text>(true).text;
            Assert.StartsWith("1.0", text);
        }
    }
}
