/*
 * A read-only pair saying which weapon item sits in which slot of a character.
 */
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Characters {
    public struct CharacterWeaponRef {
        public readonly SlotNumber Slot;
        public readonly ItemId WeaponId;

        public CharacterWeaponRef(SlotNumber slot, ItemId weaponId) {
            Slot = slot;
            WeaponId = weaponId;
        }
    }
}
