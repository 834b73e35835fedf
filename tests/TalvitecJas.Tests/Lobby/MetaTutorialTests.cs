using System;
using System.Threading.Tasks;
using Opencoding.Console;
using Talvitec.Jas.Client.LockedContentService;
using Talvitec.Jas.Client.MetaTutorial;
using Talvitec.Jas.Meta.Model;
using UnityEngine;
using Xunit;
using Zenject;

namespace TalvitecJas.Tests.Lobby
{
    [Collection("Unity engine state")]
    public class MetaTutorialTests
    {
        private const string Step = "s1_equip_weapon";

        /// <summary>
        /// Enters the lobby with the meta tutorial on, as the Local environment ships: the
        /// controller is initialized as LobbyContainer's initializables are.
        /// </summary>
        private static IMetaTutorialController EnterLobby(LobbyClient client, Action beforeEnter = null)
        {
            beforeEnter?.Invoke();
            var tutorial = client.Lobby().Resolve<IMetaTutorialController>();
            ((IInitializable)tutorial).Initialize();
            return tutorial;
        }

        /// <summary>The player as the meta server holds it, once the condition holds.</summary>
        private static async Task<JasPlayer> OnServer(LobbyClient client, Func<JasPlayer, bool> until)
        {
            for (var i = 0; ; i++)
            {
                var player = await client.PlayerManager.Get(forceSync: true);
                if (until(player) || i == 100) return player;
                await Task.Delay(10);
            }
        }

        /// <summary>
        /// C21: a new player's lobby tutorial is not done; a step the tutorial marks done is saved
        /// on the meta server and on the device, and the finished tutorial unlocks the content it
        /// held locked.
        /// </summary>
        [Fact]
        public async Task StepsAndTheEndOfTheTutorialAreSavedAndUnlockTheContent()
        {
            var client = await LobbyClient.SignIn();
            var tutorial = EnterLobby(client);
            var locked = client.Di.Resolve<ILockedContentManager>();
            Assert.False(tutorial.IsCompleted);
            Assert.False(locked.IsUnlocked(LockableContent.Quests));

            tutorial.MarkStepCompleted(Step);
            var player = await OnServer(client, p => p.Tutorial.IsTutorialStepCompleted(Step));
            Assert.True(player.Tutorial.IsTutorialStepCompleted(Step));
            Assert.Contains(Step, client.Di.Resolve<IMetaTutorialStateStorage>().GetCompletedSteps());

            tutorial.CompleteTutorial();
            player = await OnServer(client, p => p.Tutorial.IsFinished);
            Assert.True(player.Tutorial.IsFinished);
            Assert.True(locked.IsUnlocked(LockableContent.Quests));
        }

        /// <summary>
        /// C21 from the start: a new player's lobby runs the tutorial's tree; its first step's pop-up
        /// shows and, while it is open, the battle button is held on the unfinished-tutorial dialog;
        /// the pop-up's button completes the step on the meta server, and the developer console's
        /// Meta.FinishMetaTutor ends the tutorial there.
        /// </summary>
        [Fact]
        public async Task NewPlayersLobbyRunsTheFirstStepAndTheConsoleFinishesTheTutorial()
        {
            using var app = await LobbyApp.StartToLobby(metaTutorial: true);
            await app.Frames(() => GameObject.Find("GuiPopUpDialog(Clone)") != null);
            app.Click("GuiMainScreen_Mobile(Clone)", "buttonReady");
            await app.Frames(() => GameObject.Find("GuiTutorIsNotFinished(Clone)") != null);
            app.Click("GuiTutorIsNotFinished(Clone)", "buttonGoToSlots");
            await app.Frames(() => GameObject.Find("GuiTutorIsNotFinished(Clone)") == null);

            app.Click("GuiPopUpDialog(Clone)", "actionButton");
            JasPlayer player = null;
            await app.Frames(() => (player = app.PlayerManager.Get(forceSync: true).Result).Tutorial.IsTutorialStepCompleted("s1_welcome"));
            Assert.False(player.Tutorial.IsFinished);

            Assert.True(DebugConsole.TypeLine("Meta.FinishMetaTutor"));
            await app.Frames(() => app.PlayerManager.Get(forceSync: true).Result.Tutorial.IsFinished);
        }

        /// <summary>
        /// A step saved on the device whose command never reached the meta server is sent again
        /// when the lobby opens.
        /// </summary>
        [Fact]
        public async Task StepSavedOnlyOnTheDeviceIsResentOnLobbyEnter()
        {
            var client = await LobbyClient.SignIn();
            var storage = client.Di.Resolve<IMetaTutorialStateStorage>();

            EnterLobby(client, () => storage.MarkTutorialStepAsCompleted(Step));

            var player = await OnServer(client, p => p.Tutorial.IsTutorialStepCompleted(Step));
            Assert.True(player.Tutorial.IsTutorialStepCompleted(Step));
        }
    }
}
