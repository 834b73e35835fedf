/*
 * Command removing a weapon from a numbered slot of a character; Create stores the character id
 * through AsInt and the slot as its Number.
 */
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Commands
{
    public class UnEquipWeaponCommand : ICommand
    {
        public int CharacterId;
        public int WeaponSlot;

        public static UnEquipWeaponCommand Create(ItemId characterId, SlotNumber slot)
        {
            return new UnEquipWeaponCommand{ CharacterId = characterId.AsInt(), WeaponSlot = slot.Number };
        }
    }
}
