/*
 * Unlock reward that names a weapon by blueprint id; Accept routes it to the visitor overload for
 * this type.
 */
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Rewards
{
    public class RewardThingWeaponUnlock : IRewardThing, IUnlockReward
    {
        public readonly BlueprintId Id;

        public RewardThingWeaponUnlock(BlueprintId id)
        {
            Id = id;
        }

        public void Accept(IRewardThingVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
