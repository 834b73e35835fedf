using System.Linq;
using System.Threading.Tasks;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Meta.Model.Commands;
using Talvitec.Jas.Meta.Model.Commands.Cheats;
using Talvitec.Jas.Meta.Model.Quests;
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
            var quests = client.PlayerManager.PlayerState.QuestsManager;
            var bagTags = quests.Groups.SelectMany(group => group.Description.Bags).Select(bag => bag.AssociatedQuestsTag).ToList();
            var questId = quests.Quests.All()
                .First(item => !item.Description.SubscriptionRequired && item.Description.Tags.Any(bagTags.Contains)).Description.Id;
            await client.PlayerManager.ExecuteCommand(new GrantQuestCheatCommand(questId));
            await client.PlayerManager.ExecuteCommand(new CompleteQuestCheatCommand(questId));
            Assert.True(client.PlayerManager.CanClaimQuestBySubscription(client.PlayerManager.PlayerState.QuestsManager.GetQuest(questId)));

            var player = await client.PlayerManager.ExecuteCommand(new ClaimQuestRewardCommand { QuestId = questId });

            Assert.Equal(QuestState.Collected, player.QuestsManager.GetQuest(questId).State);
        }
    }
}
