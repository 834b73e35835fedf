using System.Collections.Generic;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.SceneManagement.Flow.Initialization;
using Talvitec.Jas.Client.Settings;
using Talvitec.Jas.Client.UI;
using Talvitec.Jas.Client.UI.GuiSystem;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace TalvitecJas.Tests.App
{
    /// <summary>Version gate, the forced-update dialog when the client version does not match.</summary>
    [Collection("Unity engine state")]
    public class VersionGateTests
    {
        /// <summary>
        /// The build that ships (1.0.0) fails the platform's version rule: CheckClientVersionState
        /// opens the store dialog, the start does not go on, and the button opens the platform's
        /// link while the dialog stays.
        /// </summary>
        [Fact]
        public void MismatchedVersionOpensTheStoreDialogAndHoldsTheStart()
        {
            var start = new AppContainer();
            var settings = new EnvironmentSettings
            {
                platforms = new[] { new Platform { platform = "android", clientVersionRegex = @"^2\.", link = "https://store.example/jas" } },
            };
            var state = new CheckClientVersionState(start.Application, start, settings);

            state.Enter();

            var gui = (GUIManager)start.Application.GuiManager;
            var shown = gui.GetCurrentView(new List<string>());
            Assert.Equal(GuiMap.PopUpDialog.PathToPrefab, shown.ViewDescription.PathToPrefab);
            var view = (GuiComponentedView)shown.View;
            Assert.Contains(start.Application.Localization.GetTranslate("client_incompatible_title"),
                System.Array.ConvertAll(view.GetComponentsInChildren<TMP_Text>(true), text => text.text));
            Assert.Equal(0, start.StepsDone);

            Application.openedUrls.Clear();
            view.GetComponentInChildren<Button>(true).onClick.Invoke();

            Assert.Equal(new[] { "https://store.example/jas" }, Application.openedUrls);
            Assert.Same(shown, gui.GetCurrentView(new List<string>()));
            Assert.Equal(0, start.StepsDone);
        }

        /// <summary>A version that the platform's rule matches lets the start go on with no store dialog.</summary>
        [Fact]
        public void MatchingVersionLetsTheStartGoOn()
        {
            var start = new AppContainer();
            var settings = new EnvironmentSettings
            {
                platforms = new[] { new Platform { platform = "android", clientVersionRegex = @"^1\.0\.", link = "https://store.example/jas" } },
            };

            new CheckClientVersionState(start.Application, start, settings).Enter();

            Assert.Equal(1, start.StepsDone);
        }
    }
}
