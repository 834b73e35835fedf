/*
 * Unlock reward for one drop team slot, given by faction and slot index; Accept dispatches it to
 * the visitor overload for this type.
 */
namespace Talvitec.Jas.Meta.Model.Rewards
{
    public sealed class RewardThingDropTeamSlotUnlock : IRewardThing, IUnlockReward
    {
        public readonly Faction Faction;
        public readonly int SlotIndex;
        
        public RewardThingDropTeamSlotUnlock(Faction faction, int slotIndex)
        {
            Faction = faction;
            SlotIndex = slotIndex;
        }

        public void Accept(IRewardThingVisitor visitor) =>
            visitor.Visit(this);
    }
}
