/*
 * Holds the hangar's current selection as plain mutable state: a character slot and id, a weapon
 * slot, id and weight, and an optional state type. Hangar states receive it by injection. The
 * character overview state reads the character selection and fills in the weapon selection before
 * it moves to the weapon change state.
 */
using System;
using Talvitec.Jas.Client.Core;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Weapons;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Client.SceneManagement
{
    public class HangarModel
    {
        public SlotNumber SelectedCharacterSlot { get; private set; }
        public ItemId SelectedCharacterId { get; private set; }
        /// <summary>
        /// Unlike the other properties, this setter is public, so callers can replace the weapon id
        /// without going through ChangeSelectedWeapon.
        /// </summary>
        public ItemId SelectedWeaponId { get; set; }
        public SlotNumber SelectedWeaponSlot { get; private set; }
        public WeaponWeight SelectedWeaponWeight { get; private set; }
        public Maybe<Type> InitialState { get; private set; }
        
        public void ChangeSelectedCharacter(SlotNumber slotNumber, ItemId characterId)
        {
            SelectedCharacterSlot = slotNumber;
            SelectedCharacterId = characterId;
        }

        /// <summary>
        /// The weapon id may be null when the chosen slot is empty, as when the character overview
        /// passes it in for a slot with no equipped weapon.
        /// </summary>
        public void ChangeSelectedWeapon(SlotNumber slotNumber, ItemId weaponId, WeaponWeight weight)
        {
            SelectedWeaponSlot = slotNumber;
            SelectedWeaponId = weaponId;
            SelectedWeaponWeight = weight;
        }

        /// <summary>
        /// Only the slot and id are reset; SelectedWeaponWeight keeps the value from the last
        /// ChangeSelectedWeapon call.
        /// </summary>
        public void ClearSelectedWeapon()
        {
            SelectedWeaponSlot = null;
            SelectedWeaponId = null;
        }

        /// <summary>
        /// Stores only the type argument itself, wrapped as Some, so a caller can name a state type
        /// without creating an instance of it.
        /// </summary>
        public void SetupInitialState<T>()
        {
            var type = typeof(T);
            InitialState = Maybe<Type>.Some(type);
        }

        public void ClearInitialState()
        {
            InitialState = Maybe<Type>.None;
        }
    }
}
