/*
 * Experience reward for one faction; DefaultRewardsGranter passes the amount to account
 * progression, zero amounts included.
 */
namespace Talvitec.Jas.Meta.Model.Rewards
{
    public class RewardThingFactionExp : IRewardThing
    {
        public readonly Faction Faction;
        public readonly int Amount;

        public RewardThingFactionExp(Faction faction, int amount)
        {
            Faction = faction;
            Amount = amount;
        }

        public void Accept(IRewardThingVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
