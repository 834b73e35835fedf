using System;
using System.Threading.Tasks;
using Talvitec.Jas.Client.LockedContentService;
using Talvitec.Jas.Client.MetaTutorial;
using Talvitec.Jas.Client.Settings;
using Talvitec.Jas.Meta.Model;
using Xunit;
using Zenject;

namespace TalvitecJas.Tests.Lobby
{
    [Collection("Unity engine state")]
    public class MetaTutorialTests
    {
        private const string Step = "s1_equip_weapon";

        /// <summary>
        /// Enters the lobby with the meta tutorial on (the Local environment skips it): the
        /// controller is initialized as LobbyContainer's initializables are.
        /// </summary>
        private static IMetaTutorialController EnterLobby(LobbyClient client, Action beforeEnter = null)
        {
            var environment = GameSettings.Instance.GetCurrentEnvironment();
            environment.skipMetaTutor = false;
            try
            {
                beforeEnter?.Invoke();
                var tutorial = client.Lobby().Resolve<IMetaTutorialController>();
                ((IInitializable)tutorial).Initialize();
                return tutorial;
            }
            finally
            {
                environment.skipMetaTutor = true;
            }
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
