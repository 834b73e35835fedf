/*
 * Single shared empty reward, kept unique by a private constructor; DefaultRewardsGranter throws
 * if asked to grant it.
 */
namespace Talvitec.Jas.Meta.Model.Rewards
{
    public sealed class RewardThingNothing : IRewardThing
    {
        public static readonly RewardThingNothing Instance = new RewardThingNothing();
        
        private RewardThingNothing()
        {
        }

        public void Accept(IRewardThingVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
