/*
 * Unlock reward that names a character by blueprint id; Accept calls the visitor's overload for
 * this exact type, so callers need no type checks.
 */
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Rewards
{
    public class RewardThingCharacterUnlock : IRewardThing, IUnlockReward
    {
        public readonly BlueprintId Id;
        
        public RewardThingCharacterUnlock(BlueprintId id)
        {
            Id = id;
        }

        public void Accept(IRewardThingVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
