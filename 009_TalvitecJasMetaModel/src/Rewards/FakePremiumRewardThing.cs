/*
 * Reward item that carries only a duration; Accept dispatches it to the visitor overload for this
 * type.
 */
using System;

namespace Talvitec.Jas.Meta.Model.Rewards
{
    public sealed class FakePremiumRewardThing : IRewardThing
    {
        public readonly TimeSpan Duration;

        public FakePremiumRewardThing(TimeSpan duration)
        {
            Duration = duration;
        }

        public void Accept(IRewardThingVisitor visitor) => 
            visitor.Visit(this);
    }
}
