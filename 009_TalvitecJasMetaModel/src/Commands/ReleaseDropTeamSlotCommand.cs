/*
 * Names a faction by string and a drop team slot index. Unlike its sibling commands it derives
 * from InitializePlayerCommand rather than directly from ICommand.
 */
using Talvitec.Meta.Engine.Core.Engine.Flow;

namespace Talvitec.Jas.Meta.Model.Commands
{
    public sealed class ReleaseDropTeamSlotCommand : InitializePlayerCommand
    {
        public string Faction { get; set; }
        public int SlotIndex { get; set; }

        public ReleaseDropTeamSlotCommand() { }

        public ReleaseDropTeamSlotCommand(Faction faction, int slotIndex)
        {
            Faction = faction.Name;
            SlotIndex = slotIndex;
        }
    }
}
