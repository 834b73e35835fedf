/*
 * Builds a character's list of weapon slots from its config bundle. It reads the weapon slots
 * bundle, then walks slot numbers from the first up to the character maximum, parsing each slot's
 * weight, optional ability trigger and default weapon blueprint.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Meta.Model.Abilities;
using Talvitec.Jas.Meta.Model.Characters;
using Character = Talvitec.Jas.Meta.Model.Characters.Character;
using Talvitec.Jas.Meta.Model.Weapons;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Config.Collectors
{
    public static class CharacterWeaponSlotsCollector
    {
        public static IReadOnlyList<CharacterWeaponSlot> CollectFrom(BundleSnapshot memberData)
        {
            var slots = new List<CharacterWeaponSlot>();
            BundleSnapshot weaponSlots = null;

            // A missing or mistyped weapon slots entry is written to the console and rethrown, so
            // the caller still sees the failure.
            try
            {
                weaponSlots = memberData[Keys.WeaponSlots].AsBundleSnapshot();
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                throw;
            }

            for (var blueprintSlot = SlotNumber.First; blueprintSlot <= Character.MaxWeaponSlotNumber; blueprintSlot = blueprintSlot.Next())
            {
                // Slots must be contiguous: the first missing index ends the list, and later
                // indices are never read.
                if (!weaponSlots.TryGetAsBundleSnapshot(blueprintSlot.Index, out var weaponSlotBundle))
                {
                    break;
                }
                // Enum.Parse throws on an unknown weight or trigger name; a missing activation key
                // leaves the trigger empty instead of failing.
                slots.Add(new CharacterWeaponSlot(
                    blueprintSlot,
                    (WeaponWeight) Enum.Parse(typeof(WeaponWeight), weaponSlotBundle.Get(Keys.WeaponSlotWeight).AsString()),
                    weaponSlotBundle.Find(Keys.WeaponSlotAbilityActivation).Map(b => (AbilityTriggerKind) Enum.Parse(typeof(AbilityTriggerKind), b.AsString())),
                    weaponSlotBundle.Get(Keys.WeaponSlotDefaultWeapon).AsBlueprintId()
                ));
            }

            return slots;
        }
    }
}
