/*
 * Grants the rewards in a container and returns the granted things; the second overload takes a
 * caller-supplied Random.
 */
using System;
using System.Collections.Generic;

namespace Talvitec.Jas.Meta.Model.Rewards
{
    public interface IRewardsGranter
    {
        IReadOnlyList<IRewardThing> Grant(
            RewardsContainer rewardsContainer);

        IReadOnlyList<IRewardThing> Grant(
            RewardsContainer rewardsContainer,
            Random random);
    }
}
