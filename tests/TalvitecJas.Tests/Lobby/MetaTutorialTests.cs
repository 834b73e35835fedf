using System;
using System.Threading.Tasks;
using Opencoding.Console;
using Talvitec.Jas.Client.LockedContentService;
using Talvitec.Jas.Client.MetaTutorial;
using Talvitec.Jas.Meta.Model;
using UnityEngine;
using Xunit;

namespace TalvitecJas.Tests.Lobby
{
    [Collection("Unity engine state")]
    public class MetaTutorialTests
    {
        private const string Step = "s1_equip_weapon";

        /// <summary>
        /// From the start: a new player's lobby runs the tutorial's tree; its first step's pop-up
        /// shows and, while it is open, the battle button is held on the unfinished-tutorial dialog;
        /// the pop-up's button completes the step on the meta server and on the device, and the developer
        /// console's Meta.FinishMetaTutor ends the tutorial there and unlocks the content it held locked.
        /// A step saved only on the device before the lobby opened is sent again when it opens.
        /// </summary>
        [Fact]
        public async Task NewPlayersLobbyRunsTheFirstStepAndTheConsoleFinishesTheTutorial()
        {
            using var app = await LobbyApp.StartToLobby(metaTutorial: true,
                signedIn: a => a.Di.Resolve<IMetaTutorialStateStorage>().MarkTutorialStepAsCompleted(Step));
            var locked = app.Di.Resolve<ILockedContentManager>();
            Assert.False(locked.IsUnlocked(LockableContent.Quests));
            await app.Frames(() => GameObject.Find("GuiPopUpDialog(Clone)") != null);
            app.Click("GuiMainScreen_Mobile(Clone)", "buttonReady");
            await app.Frames(() => GameObject.Find("GuiTutorIsNotFinished(Clone)") != null);
            app.Click("GuiTutorIsNotFinished(Clone)", "buttonGoToSlots");
            await app.Frames(() => GameObject.Find("GuiTutorIsNotFinished(Clone)") == null);

            app.Click("GuiPopUpDialog(Clone)", "actionButton");
            JasPlayer player = null;
            await app.Frames(() => (player = OnServer(app)).Tutorial.IsTutorialStepCompleted("s1_welcome"));
            Assert.True(player.Tutorial.IsTutorialStepCompleted(Step));
            Assert.False(player.Tutorial.IsFinished);
            Assert.Contains("s1_welcome", app.Di.Resolve<IMetaTutorialStateStorage>().GetCompletedSteps());

            Assert.True(DebugConsole.TypeLine("Meta.FinishMetaTutor"));
            await app.Frames(() => OnServer(app).Tutorial.IsFinished);
            Assert.True(locked.IsUnlocked(LockableContent.Quests));
        }

        /// <summary>The player as the meta server holds it, asked for at most 5 seconds.</summary>
        private static JasPlayer OnServer(LobbyApp app) =>
            app.PlayerManager.Get(forceSync: true).WaitAsync(TimeSpan.FromSeconds(5)).GetAwaiter().GetResult();
    }
}
