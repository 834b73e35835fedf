// Stands in for the meta server's handler of 009's ClaimQuestRewardCommand: the rewards of one
// quest, or of several, are claimed.
using Talvitec.Jas.Meta.Model.Analytics;
using Talvitec.Jas.Meta.Model.Commands;
using Talvitec.Jas.Meta.Model.Rewards;
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace MetaServer.Handlers
{
    public sealed class ClaimQuestRewardCommandHandler : IHandler<ClaimQuestRewardCommand>
    {
        public void Handle(Context context, ClaimQuestRewardCommand command)
        {
            var player = JasSession.Of(context);
            var hasSubscription = player.Subscriptions.GetActiveSubscription(context.Now).HasValue;
            foreach (var questId in command.QuestIds ?? new[] { command.QuestId })
                player.QuestsManager.ClaimRewards(questId, hasSubscription, (quest, group) => new DefaultRewardsGranter(player,
                    RewardGrantReason.Quest(quest.Id, group.QuestType), RewardSource.Quest(quest.Id)));
        }
    }
}
