/*
 * Covers level-ups from two sides. A signed-in meta client gets a cheat grant of the experience
 * its faction needs for the next level. A LevelUpController, given a recorder in place of the real
 * screens and a coroutine manager on manual time, is then pumped until it settles, and the test
 * checks levels, soft-currency rewards, the order of screens and the viewed marks. Separately, the
 * lobby's progression screen is opened to check that its selected reward cell sits one level above
 * the account level.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Talvitec.Jas.Client.Core.Aggregators;
using Talvitec.Jas.Client.Core.CoroutineSystem.DefaultImplementation.CoroutineManagers;
using Talvitec.Jas.Client.Core.CoroutineSystem.DefaultImplementation.TimeProviders;
using Talvitec.Jas.Client.Core.ErrorsHandling;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.SceneManagement.LevelUpRewards;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Commands;
using Talvitec.Jas.Meta.Model.Extensions;
using Talvitec.Jas.Meta.Model.Progressions;
using Talvitec.Jas.Meta.Model.Rewards;
using TalvitecJas.Tests.Lobby;
using TMPro;
using UnityEngine;
using Xunit;

namespace TalvitecJas.Tests.Meta
{
    [Collection("Unity engine state")]
    public class ProgressionTests
    {
        /// <summary>
        /// The exp a faction needs for its next level (AccountProgressionState's figure)
        /// raises the faction and the account a level and grants both levels' rewards; the
        /// LevelUpController queues both level-up screens, marks them viewed and is ready for the
        /// next change.
        /// </summary>
        [Fact]
        public async Task FactionLevelUpGrantsRewardsAndIsShownOnce()
        {
            var client = await MetaClient.SignIn();
            var time = new TimeProviderManual();
            var screens = new ScreensRecorder();
            using var controller = new LevelUpController(screens, client.PlayerManager,
                new ProcessAggregatorsFactory(new ErrorHandler(), new CoroutineManager { TimeProvider = time }));
            var faction = Faction.Bastion;
            var progression = client.PlayerManager.PlayerState.AccountProgression;
            // The values read here are compared after the command, so they must still hold the
            // state from before it; the target is the faction's next level.
            var level = progression[faction].Level + 1;
            var soft = client.PlayerManager.Wallet.Get(Currencies.Soft);

            // ExpToLevel gives the exp needed to reach that level, so the faction is expected to
            // land on exactly that level.
            await client.PlayerManager.ExecuteCommand(GrantFactionExpCheatCommand.Create(faction, progression[faction].ExpToLevel(level), false));
            // Each pass yields 1 ms of real time for the command's async work and moves manual
            // time by 0.01 s. 300 passes cap this at 3 s of manual time, so a controller that
            // never finishes fails the next assertion instead of hanging.
            for (var n = 0; controller.IsLevelUpRewardsInProgress && n < 300; n++)
            {
                await Task.Delay(1);
                time.Update(0.01f);
            }

            Assert.False(controller.IsLevelUpRewardsInProgress);
            var player = client.PlayerManager.PlayerState.AccountProgression;
            Assert.Equal(level, player[faction].Level);
            Assert.Equal(progression.Level + 1, player.Level);
            // Rewards come from the faction's entry at its new level and the account's entry at
            // its new level, and both sets are expected in the wallet.
            var rewards = player[faction].Description.Entries[level].Rewards.GetAllThings()
                .Concat(player.Description.Entries[player.Level].Rewards.GetAllThings());
            // Only soft-currency things count: for example, 120 soft from the faction level and 30
            // from the account level must raise the balance by 150 over the value read before.
            Assert.Equal(soft + rewards.OfType<RewardThingCurrency>().Where(thing => thing.Currency == Currencies.Soft).Sum(thing => thing.Amount),
                client.PlayerManager.Wallet.Get(Currencies.Soft));
            // The faction screen is asked for before the account screen.
            Assert.Equal(new[] { $"{faction.Name} {level}", $"account {player.Level}" }, screens.Shown);
            Assert.Equal(level, player[faction].LastViewedLevelUp);
            Assert.Equal(player.Level, player.LastViewedLevelUp);
        }

        /// <summary>
        /// The progression screen numbers its reward cells as the account's tab numbers the
        /// account's level, so the next reward, the one selected, is one level above the tab's.
        /// </summary>
        [Fact]
        public async Task ProgressionScreensNextRewardIsOneLevelAboveTheAccounts()
        {
            using var app = await LobbyApp.StartToLobby();
            app.Click("GuiMainScreen_Mobile(Clone)", "accountProgressionRoot/AccountProgressionWidgetBastion(Clone)/button");
            // The null-conditional chain yields null while the screen or the list is absent, and
            // null > 0 is false, so polling goes on until cells exist.
            await app.Frames(() => GameObject.Find("GuiProgressionScreenMobile(Clone)")?.transform.Find("rewardsScrollWidget/items")?.childCount > 0);
            var screen = GameObject.Find("GuiProgressionScreenMobile(Clone)").transform;
            string Text(Transform view, string path) => view.Find(path).GetComponent<TMP_Text>().text;

            // Single fails unless exactly one cell shows the selected state.
            var next = screen.Find("rewardsScrollWidget/items").Cast<Transform>().Single(cell => Text(cell, "button/state") == "selected");
            var account = int.Parse(Text(screen, "accountFactionTabs/tabs/AccountFactionProgressionWidget_Account(Clone)/level"));
            // For example, an account tab reading 4 means the selected cell is labelled 5.
            Assert.Equal((account + 1).ToString(), Text(next, "levelLabel"));
            Assert.Equal(Text(next, "levelLabel"), Text(screen, "detailRewardsWidget/level"));
        }

        /// <summary>
        /// Records the level-up screens asked for; the dialogs themselves need the GUI.
        /// </summary>
        private sealed class ScreensRecorder : IRewardScreensQueue
        {
            public readonly List<string> Shown = new();
            public void ShowAccountLevelUp(AccountProgression progression, int level) => Shown.Add($"account {level}");
            public void ShowFactionLevelUp(AccountProgression progression, Faction faction, int level) => Shown.Add($"{faction.Name} {level}");
            public void ShowRewards(RewardsContainer container) { }
            public GameEvent<GameEventArgs> OnAllScreensShowed { get; } = new();
            /// <summary>
            /// With an empty queue and a wait that ends at once, the controller never waits on
            /// dialogs; only the two level-up calls are recorded.
            /// </summary>
            public bool HasScreensInQueue => false;
            public void ShowRewards(RewardsContainer container, IEnumerable<IRewardThing> things) { }
            public void ShowRewards(Talvitec.Jas.Client.SceneManagement.LevelUpRewards.RewardsCollection rewardsCollection, RewardScreenViewOptions viewOptions) { }
            public IEnumerator WaitForScreensFinish() { yield break; }
        }
    }
}
