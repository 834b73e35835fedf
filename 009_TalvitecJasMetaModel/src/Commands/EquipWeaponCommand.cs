/*
 * Command equipping a weapon into a numbered slot on a character; Create flattens both item ids
 * with AsInt and the slot to its Number, so all three travel as ints.
 */
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Commands
{
    public class EquipWeaponCommand : ICommand
    {
        public int CharacterId;
        public int WeaponId;
        public int WeaponSlotNumber;

        public static EquipWeaponCommand Create(ItemId characterId, ItemId weaponId, SlotNumber weaponSlot)
        {
            return new EquipWeaponCommand{ CharacterId = characterId.AsInt(), WeaponId = weaponId.AsInt(), WeaponSlotNumber = weaponSlot.Number };
        }
    }
}
