// Stands in for the meta server's granter when a cheat asks to skip level rewards
// (GrantFactionExpCheatCommand.SkipLevelRewards): levels rise, nothing is granted.
using System;
using System.Collections.Generic;
using Talvitec.Jas.Meta.Model.Rewards;

namespace MetaServer.Handlers
{
    public sealed class SkippedRewardsGranter : IRewardsGranter
    {
        public static readonly SkippedRewardsGranter Instance = new();

        public IReadOnlyList<IRewardThing> Grant(RewardsContainer rewardsContainer) => Array.Empty<IRewardThing>();

        public IReadOnlyList<IRewardThing> Grant(RewardsContainer rewardsContainer, Random random) => Array.Empty<IRewardThing>();
    }
}
