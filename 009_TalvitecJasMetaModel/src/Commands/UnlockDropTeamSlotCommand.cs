/*
 * Command naming a faction and a drop team slot index to unlock. The faction may be passed as a
 * raw string or as a Faction whose Name is stored, so both constructors yield the same shape.
 */
using Talvitec.Meta.Engine.Core.Engine.Flow;

namespace Talvitec.Jas.Meta.Model.Commands
{
    public sealed class UnlockDropTeamSlotCommand : ICommand
    {
        public string Faction { get; set; }
        public int SlotIndex { get; set; }

        public UnlockDropTeamSlotCommand() { }

        public UnlockDropTeamSlotCommand(string faction, int slotIndex)
        {
            Faction = faction;
            SlotIndex = slotIndex;
        }
        
        public UnlockDropTeamSlotCommand(Faction faction, int slotIndex)
        {
            Faction = faction.Name;
            SlotIndex = slotIndex;
        }
    }
}
