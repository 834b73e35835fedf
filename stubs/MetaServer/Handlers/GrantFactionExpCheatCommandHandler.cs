// Stands in for the meta server's handler of 009's GrantFactionExpCheatCommand: the faction gains
// the exp as a cheat; its level rewards are granted unless SkipLevelRewards is set.
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Commands;
using Talvitec.Jas.Meta.Model.Rewards;
using Talvitec.Meta.Engine.Core.Engine.Flow;

namespace MetaServer.Handlers
{
    public sealed class GrantFactionExpCheatCommandHandler : IHandler<GrantFactionExpCheatCommand>
    {
        public void Handle(Context context, GrantFactionExpCheatCommand command)
        {
            var player = JasSession.Of(context);
            player.AccountProgression.GrantExp(Faction.ValueOf(command.Faction), command.Amount,
                source => command.SkipLevelRewards
                    ? SkippedRewardsGranter.Instance
                    : new DefaultRewardsGranter(player, RewardGrantReason.Cheat, source),
                player.Analytics, RewardGrantReason.Cheat);
        }
    }
}
