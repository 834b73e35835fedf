using System.Linq;
using System.Threading.Tasks;
using Talvitec.Jas.Client.Core.Localizations;
using Talvitec.Jas.Client.LockedContentService;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Commands;
using Talvitec.Jas.Meta.Model.Commands.Cheats;
using Talvitec.Jas.Meta.Model.Quests;
using TalvitecJas.Tests.Lobby;
using Talvitec.Meta.Engine.Core.Engine.Model;
using TMPro;
using UnityEngine;
using Xunit;

namespace TalvitecJas.Tests.Meta
{
    [Collection("Unity engine state")]
    public class QuestTests
    {
        /// <summary>
        /// A quest granted and completed (the developer console's cheats), then claimed as
        /// QuestScreenState claims it: the subscription check first, then the claim command.
        /// </summary>
        [Fact]
        public async Task CompletedQuestIsClaimed()
        {
            var client = await MetaClient.SignIn();
            // The first operation brings the daily bag up to now; the quest granted is one it did not draw.
            await client.PlayerManager.ExecuteCommand(new SetBattlesCountCommand { BattlesCount = 0 });
            var quests = client.PlayerManager.PlayerState.QuestsManager;
            var bagTags = quests.Groups.SelectMany(group => group.Description.Bags).Select(bag => bag.AssociatedQuestsTag).ToList();
            var questId = quests.Quests.All()
                .First(item => item.State == QuestState.Free && !item.Description.SubscriptionRequired && item.Description.Tags.Any(bagTags.Contains)).Description.Id;
            await client.PlayerManager.ExecuteCommand(new GrantQuestCheatCommand(questId));
            await client.PlayerManager.ExecuteCommand(new CompleteQuestCheatCommand(questId));
            Assert.True(client.PlayerManager.CanClaimQuestBySubscription(client.PlayerManager.PlayerState.QuestsManager.GetQuest(questId)));

            var player = await client.PlayerManager.ExecuteCommand(new ClaimQuestRewardCommand { QuestId = questId });

            Assert.Equal(QuestState.Collected, player.QuestsManager.GetQuest(questId).State);
        }

        /// <summary>
        /// The shipped win quest counts a battle through its Lua counter over the player's own game
        /// statistic (the saved result of a battle, as the battle server sends it): a lost battle
        /// leaves it at 0, a won one completes it.
        /// </summary>
        [Fact]
        public async Task WinQuestCountsOnlyAWonBattle()
        {
            var client = await MetaClient.SignIn();
            // The first operation brings the daily bag up to now; the win quest is granted unless it drew it.
            await client.PlayerManager.ExecuteCommand(new SetBattlesCountCommand { BattlesCount = 0 });
            if (client.PlayerManager.PlayerState.QuestsManager.GetQuest("q_win").State != QuestState.Active)
                await client.PlayerManager.ExecuteCommand(new GrantQuestCheatCommand("q_win"));
            Task<JasPlayer> Battle(bool won) => client.PlayerManager.ExecuteCommand(new SaveGameResultCommand(new[]
            {
                new QuestStatisticModel { playerId = client.PlayerManager.PlayerState.Id.Value, isWinner = won },
            }));

            var lost = (await Battle(won: false)).QuestsManager.GetQuest("q_win");
            Assert.Equal((QuestState.Active, 0), (lost.State, lost.CounterValue));

            var won = (await Battle(won: true)).QuestsManager.GetQuest("q_win");
            Assert.Equal(QuestState.CanCollect, won.State);
        }

        /// <summary>
        /// In the lobby: the quests widget opens the quests screen on the Bastion tab; with the
        /// factions unlocked every tab is offered, and the general tab lists the daily quest that has
        /// no faction, with its progress.
        /// </summary>
        [Fact]
        public async Task GeneralTabListsTheDailyQuest()
        {
            using var app = await LobbyApp.StartToLobby();
            app.Di.Resolve<ITutorialLockedContentManager>().Unlock(LockableContent.Factions);
            // The first operation brings the daily bag up to now; the quest granted is one it did not draw.
            await app.Run(app.PlayerManager.ExecuteCommand(new SetBattlesCountCommand { BattlesCount = 0 }));
            var questId = app.PlayerManager.PlayerState.QuestsManager.Quests.All()
                .First(item => item.State == QuestState.Free && item.Description.Tags.Contains(Tag.ValueOf("daily_quest"))).Description.Id;
            await app.Run(app.PlayerManager.ExecuteCommand(new GrantQuestCheatCommand(questId)));

            app.Click("questsWidget", "button");
            await app.Frames(() => GameObject.Find("GuiQuestsScreen(Clone)") != null);
            var screen = GameObject.Find("GuiQuestsScreen(Clone)").transform;
            Assert.Null(screen.Find("dailyPart/questsContainer/GuiQuestView(Clone)"));
            app.Click("GuiQuestsScreen(Clone)", "tabs/generalTab/button");
            await app.Frames(() => screen.Find("dailyPart/questsContainer/GuiQuestView(Clone)") != null);

            var quest = screen.Find("dailyPart/questsContainer").Cast<Transform>()
                .Single(view => view.Find("description").GetComponent<TMP_Text>().text == app.Di.Resolve<ILocalizationManager>().GetTranslate(questId));
            Assert.Equal("0/1", quest.Find("counter").GetComponent<TMP_Text>().text);
        }

        /// <summary>
        /// A completed quest claimed on the quests screen shows its rewards pop-up, whose origin line (a quest's
        /// pop-up is given none, unlike the calendar's) shows the pop-up's default.
        /// </summary>
        [Fact]
        public async Task ClaimedQuestsRewardsPopUpShowsItsOriginLine()
        {
            using var app = await LobbyApp.StartToLobby();
            app.Di.Resolve<ITutorialLockedContentManager>().Unlock(LockableContent.Factions);
            var player = await app.Run(app.PlayerManager.ExecuteCommand(new SetBattlesCountCommand { BattlesCount = 0 }));
            var drawn = player.QuestsManager.Quests.All().First(item => item.State == QuestState.Active).Description.Id;
            await app.Run(app.PlayerManager.ExecuteCommand(new CompleteQuestCheatCommand(drawn)));

            app.Click("questsWidget", "button");
            await app.Frames(() => GameObject.Find("GuiQuestsScreen(Clone)") != null);
            app.Click("GuiQuestsScreen(Clone)", "tabs/generalTab/button");
            await app.Frames(() => GameObject.Find("GuiQuestsScreen(Clone)").transform.Find("completedPart/questsContainer/GuiQuestView(Clone)") != null);
            app.Click("GuiQuestsScreen(Clone)", "completedPart/questsContainer/GuiQuestView(Clone)/claimButton");
            await app.Frames(() => GameObject.Find("GuiPopUp_Rewards(Clone)") != null);

            Assert.Equal(app.Di.Resolve<ILocalizationManager>().GetTranslate("rewards_screen_reward_origin"),
                GameObject.Find("GuiPopUp_Rewards(Clone)").transform.Find("rewardOrigin").GetComponent<TMP_Text>().text);
        }
    }
}
