/*
 * Command placing a character in a drop team slot, both carried as ints; the player slot overload
 * turns the slot's Index into a slot number and reuses Create.
 */
using Talvitec.Jas.Meta.Model.DropTeams;
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Commands
{
    public class EquipCharacterCommand : ICommand
    {
        public int CharacterId;
        public int SlotNumber;

        public static EquipCharacterCommand Create(ItemId characterId, SlotNumber dropTeamSlot)
        {
            return new EquipCharacterCommand{CharacterId = characterId.AsInt(), SlotNumber = dropTeamSlot.Number};
        }
        
        public static EquipCharacterCommand Create(ItemId characterId, PlayerDropTeamSlot slot)
        {
            // The full namespace is needed because inside this class SlotNumber names the int
            // field, not the type.
            return Create(characterId, Talvitec.Jas.Meta.Model.SlotNumber.FromIndex(slot.Index));
        }
    }
}
