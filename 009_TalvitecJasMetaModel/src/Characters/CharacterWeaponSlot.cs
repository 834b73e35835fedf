/*
 * A read-only description of one character weapon slot: its number, the weapon weight it takes, an
 * optional ability trigger, and the blueprint of its default weapon.
 */
using Talvitec.Jas.Meta.Model.Abilities;
using Talvitec.Jas.Meta.Model.Weapons;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Characters {
    public class CharacterWeaponSlot {
        public readonly SlotNumber Number;
        public readonly WeaponWeight Weight;
        public readonly Maybe<AbilityTriggerKind> AbilityTrigger;
        /// <summary>
        /// Refers to a config blueprint, not to a weapon item the player owns.
        /// </summary>
        public readonly BlueprintId DefaultWeaponId;

        public CharacterWeaponSlot(SlotNumber number, WeaponWeight weight,
                                   Maybe<AbilityTriggerKind> abilityTrigger,
                                   BlueprintId defaultWeaponId) {
            Number = number;
            Weight = weight;
            AbilityTrigger = abilityTrigger;
            DefaultWeaponId = defaultWeaponId;
        }
    }
}
