/*
 * Extension methods on the player that detach weapons from characters and characters from faction
 * drop-team slots. Weapons are released by finding their holder character and the matching slot
 * reference; characters are released through the drop-team slot of their faction. Each method
 * returns early when nothing is equipped and throws InvalidOperationException when the two sides
 * disagree.
 */
using System;
using Talvitec.Jas.Meta.Model.Characters;
using Character = Talvitec.Jas.Meta.Model.Characters.Character;
using Talvitec.Jas.Meta.Model.Weapons;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Equips
{
    public static class EquipExtensions
    {
        /// <summary>
        /// Looks up the holder from the weapon's own mark, then scans that character's equipped
        /// weapons for this weapon id; throws if the holder is missing or none of its slots holds
        /// the weapon.
        /// </summary>
        public static void UnEquip(this JasPlayer player, Weapon weapon)
        {
            if (!weapon.IsEquipped(out var holderItemId))
            {
                return;
            }

            if (!player.Characters.TryGetCharacter(holderItemId, out var holderCharacter))
            {
                throw new InvalidOperationException(
                    $"Holder character item not found for equipped weapon: weapon={weapon.Id}, character={holderItemId}"
                );
            }
            foreach (var wref in holderCharacter.GetEquippedWeapons())
            {
                if (wref.WeaponId != weapon.Id)
                {
                    continue;
                }

                holderCharacter.ReleaseSlot(wref.Slot);
                weapon.UnmarkEquipped();
                return;
            }
            throw new InvalidOperationException(
                $"Holder slot not found in character for equipped weapon: weapon={weapon.Id}, character={holderItemId}"
            );
        }

        /// <summary>
        /// The character's slot index is only meaningful within its faction, so a character without
        /// a faction cannot be released and throws.
        /// </summary>
        public static void UnEquip(this JasPlayer player, Character character)
        {
            if (!character.IsEquipped(out var slot))
            {
                return;
            }
            if (!character.Faction.TryGet(out var faction))
            {
                throw new InvalidOperationException("Faction is not specified for character " + character.Description.Id);
            }

            player.DropTeams.GetSlot(faction, slot).SetEquipmentId(Maybe<ItemId>.None);
            character.SetSlotIndex(Maybe<int>.None);
        }

        /// <summary>
        /// Releases every weapon slot of the character in turn; if a referenced weapon is missing
        /// it throws at that slot, after the slots before it were already released.
        /// </summary>
        public static void Undress(this JasPlayer player, Character character)
        {
            foreach (var wref in character.GetEquippedWeapons())
            {
                if (!player.Weapons.TryGetWeapon(wref.WeaponId, out var weapon))
                {
                    throw new InvalidOperationException(
                        $"Equipped weapon item not found: character={character.Id}, slot={wref.Slot}, weapon={wref.WeaponId}"
                    );
                }

                character.ReleaseSlot(wref.Slot);
                weapon.UnmarkEquipped();
            }
        }
    }
}
