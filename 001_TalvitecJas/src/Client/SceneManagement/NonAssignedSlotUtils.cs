/*
 * Extension helpers that find a faction's drop-team slot that still needs equipment.
 * TryGetNonAssignedDropTeamSlot first checks, through the private overload, that the faction has a
 * usable unequipped character. Rented characters count only while a subscription is active. It
 * then returns the first unlocked slot with no equipment. TryGetNonAssignedWeaponCharacterSlot
 * instead scans unlocked slots that hold a character and returns the first weapon slot on that
 * character with no weapon. The out values start as null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.Tools;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Characters;
using Talvitec.Jas.Meta.Model.DropTeams;
using Talvitec.Jas.Meta.Model.Rent;
using Talvitec.Jas.Meta.Model.Unlocks;
using Talvitec.Jas.Shared.Extensions.ReadOnly;
using Talvitec.Meta.Engine.Core.Commons;
using JetBrains.Annotations;

namespace Talvitec.Jas.Client.SceneManagement
{
    [PublicAPI]
    public static class NonAssignedSlotUtils
    {
        public static bool TryGetNonAssignedDropTeamSlot(this IPlayerManagerHighLevel playerManager, Faction faction, out SlotNumber characterSlot)
        {
            var player = playerManager.PlayerState;
            characterSlot = null;
            var characters = player.Characters.GetCharactersOf(faction).ToArray();
            // This uses the default subscription check, so rented characters are ignored unless a
            // subscription is active.
            if (!HasAvailableForEquipCharacters(playerManager, characters))
            {
                return false;
            }

            var unlocker = new JasUnlocker(player);
            // Slot order from GetSlots decides the result, because the first slot that is both
            // unlocked and empty wins.
            var slot = player.DropTeams.GetSlots(faction).FirstOrNone(slot =>
            {
                var isLocked = slot.IsLocked(unlocker);
                var hasEquipment = slot.TryGetEquipment(out _);
                return !isLocked && !hasEquipment;
            });
            // An empty result stays empty through Map, so TryGet returns false.
            var slotNumber = slot.Map(dropTeamSlot => SlotNumber.FromIndex(dropTeamSlot.Index));
            return slotNumber.TryGet(out characterSlot);
        }

        /// <summary>
        /// With doNotCheckSubscriptions set, any unequipped character counts, including rented
        /// ones.
        /// </summary>
        public static bool HasAvailableForEquipCharacters(this IPlayerManagerHighLevel playerManager, Faction faction, bool doNotCheckSubscriptions = false)
        {
            var characters = playerManager.PlayerState.Characters.GetCharactersOf(faction);
            return HasAvailableForEquipCharacters(playerManager, characters, doNotCheckSubscriptions);
        }

        public static bool TryGetNonAssignedWeaponCharacterSlot(JasPlayer player, Faction faction, out SlotNumber characterSlot, out SlotNumber weaponSlot)
        {
            characterSlot = null;
            weaponSlot = null;
            var unlocker = new JasUnlocker(player);
            foreach (var slot in player.DropTeams.GetSlots(faction).Where(slot => !slot.IsLocked(unlocker)))
            {
                // Only occupied slots matter here, and the equipment id is read as the character
                // id.
                if (!slot.TryGetEquipment(out var characterId)) continue;

                var character = player.Characters.GetCharacter(characterId);
                // The order of WeaponSlotsForEquipment decides which empty weapon slot is
                // reported.
                foreach (var characterWeaponSlot in character.Description.WeaponSlotsForEquipment)
                {
                    if (character.TryGetWeaponBySlot(characterWeaponSlot.Number, out _)) continue;

                    characterSlot = SlotNumber.FromIndex(slot.Index);
                    weaponSlot = characterWeaponSlot.Number;
                    return true;
                }
            }

            return false;
        }

        private static bool HasAvailableForEquipCharacters(IPlayerManagerHighLevel playerManager, IEnumerable<Character> characters, bool doNotCheckSubscriptions = false)
        {
            if (doNotCheckSubscriptions)
            {
                return characters.Any(character => !character.IsEquipped());
            }
            var player = playerManager.PlayerState;
            // A subscription counts only if it is active at playerManager.Now.
            var hasSubscription = player.Subscriptions.GetActiveSubscription(playerManager.Now).HasValue;
            // An owned, unequipped character always counts. A rented, unequipped one counts only
            // when hasSubscription is true.
            return characters.Any(character => !character.IsEquipped() && (hasSubscription || !character.IsRented()));
        }
    }
}
