/*
 * Immutable currency reward made of a currency and a signed int amount; DefaultRewardsGranter
 * skips it when the amount is zero.
 */
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Rewards
{
    public sealed class RewardThingCurrency : IRewardThing
    {
        public readonly Currency Currency;
        public readonly int Amount;

        public RewardThingCurrency(Currency currency, int amount)
        {
            Currency = currency;
            Amount = amount;
        }

        public void Accept(IRewardThingVisitor visitor) =>
            visitor.Visit(this);
    }
}
