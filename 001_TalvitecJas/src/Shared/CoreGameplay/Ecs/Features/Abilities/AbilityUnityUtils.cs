/*
 * Builds the list of ability slots for a character from its Unity hierarchy. It reads two setups:
 * CharacterAbilityUnitySlot components on the transform itself, and AbilityUnitySlotNumber
 * components on the transform and its descendants. Slots from the first setup always come first in
 * the returned array. For the second setup, the ability description and the optional cooldown are
 * read from the same object as the slot number. Only descriptions that implement
 * IAbilitySerializationV2 are kept.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns.Unity;
using Talvitec.Jas.Shared.Logging;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities
{
    [UsedImplicitly]
    public static class AbilityUnityUtils
    {
        private static readonly ILog Log = LogManager.CreateLog(typeof(AbilityUnityUtils));

        public static CharacterAbilitySlot[] CollectDefinedAbilities(this Transform transform)
        {
            var abilityDescriptions = new List<CharacterAbilitySlot>();

            var unityAbilities = transform.GetComponents<CharacterAbilityUnitySlot>();
            foreach (var abilityUnitySlot in unityAbilities)
            {
                // CreateCooldown is called on the slot's cooldown reference with no null check, so
                // this setup needs a cooldown to be assigned.
                var cooldown = abilityUnitySlot.cooldown.CreateCooldown();
                var slotDescription = new CharacterAbilitySlot(
                    abilityUnitySlot.slotNumber,
                    abilityUnitySlot.ability, // MonoBehaviour implements `IAbilityDescription`
                    cooldown,
                    abilityUnitySlot.mountPoint
                );
                abilityDescriptions.Add(slotDescription);
            }

            // GetComponentsInChildren also includes the transform itself, not just its
            // descendants.
            var modernAbilities = transform.GetComponentsInChildren<AbilityUnitySlotNumber>();
            foreach (var modernAbilityContainer in modernAbilities)
            {
                IAbilityDescription abilityDescription = GetAbilityDescription(transform, modernAbilityContainer);
                // A null description (missing, or failed to load) also fails this type test, so
                // that slot is silently dropped after GetAbilityDescription has logged any error.
                if (abilityDescription is not IAbilitySerializationV2)
                {
                    // now we don't support the other formats
                    continue;
                }
                // The result of TryGet is ignored, so a slot with no UnityCooldownBase on its
                // object is still added.
                GetCooldown(modernAbilityContainer.transform).TryGet(out var cooldown);
                var slotDescription = new CharacterAbilitySlot(
                    modernAbilityContainer.slotNumber,
                    abilityDescription,
                    cooldown,
                    null
                );
                abilityDescriptions.Add(slotDescription);
            }

            return abilityDescriptions.ToArray();
        }

        /// <summary>
        /// Looks only on the slot's own object. Any exception is logged with the parent name and
        /// slot number, and null is returned instead of the exception being thrown on.
        /// </summary>
        public static IAbilityDescription GetAbilityDescription(Transform parent, AbilityUnitySlotNumber abilitySlot)
        {
            try
            {
                return abilitySlot.transform.GetComponent<IAbilityDescription>();
            }
            catch (Exception e)
            {
                Log.Error(
                    $"Error on load ability description " +
                    $"(parent={parent.name}," +
                    $"slot_number={abilitySlot.slotNumber})",
                    e
                );
                return null;
            }
        }

        /// <summary>
        /// Checks only the given transform, not its children. A new cooldown description is created
        /// on each call.
        /// </summary>
        public static Maybe<ICooldownDescription> GetCooldown(this Transform abilityDescription)
        {
            var cooldownDescription = abilityDescription.GetComponent<UnityCooldownBase>();
            // Unity's overloaded equality also treats a destroyed component as null here.
            if (cooldownDescription == null)
            {
                return Maybe<ICooldownDescription>.None;
            }

            return Maybe<ICooldownDescription>.Some(cooldownDescription.CreateCooldown());
        }
    }
}
