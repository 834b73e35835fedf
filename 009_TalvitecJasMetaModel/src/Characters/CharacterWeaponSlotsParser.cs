/*
 * Reads a character blueprint's "slot" bundle and, for slot indices 0 up to the given maximum,
 * builds a normalized bundle per slot. Each holds the default weapon's blueprint id, the weight
 * name and an optional ability activation name. Slots are parsed into an array in a first pass.
 * The result is assembled in a second pass only if no slot failed, so a partial bundle is never
 * returned. Missing or empty slots are skipped rather than reported.
 */
using System.Collections.Generic;
using Talvitec.Jas.Meta.Model.Abilities;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Meta.Model.Weapons;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Characters {
    public static class CharacterWeaponSlotsParser {
        /// <summary>
        /// maxWeaponsCount bounds the indices read: with 3, keys 0, 1 and 2 are checked and any
        /// higher key in the source is ignored.
        /// </summary>
        public static Validated<Bundle, Error> BuildWeaponSlotsBundle(BlueprintsCollection blueprints,
                                                                      Blueprint source,
                                                                      int maxWeaponsCount) {
            List<Error>? errors = null;
            // Entry i is set only when slot i parsed; entries for absent or empty slots are never
            // assigned and are passed over by TryGet in the second loop.
            var parsedSlots = new Maybe<Bundle>[maxWeaponsCount];

            // A blueprint with no "slot" bundle fails at once with a single error, before any slot
            // is examined.
            if (!source.TryGetAsBundleSnapshot((BundleKey)"slot", out var slots)) {
                return Validated<Bundle, Error>.Fail(
                                                     new[] {
                                                         new Error(
                                                                   $"Blueprint(id={source.Id})",
                                                                   $"Blueprint(id={source.Id})",
                                                                   $"Blueprint without weapon slots configuration"
                                                                   + $" (blueprint_id={source.Id})"
                                                                  )
                                                     }
                                                    );
            }

            for (var i = 0; i < maxWeaponsCount; i++) {
                // A slot key that is missing, not a bundle, or an empty bundle is skipped without
                // error, so a layout with only slots 0 and 2 is accepted.
                if (slots.TryGetAsBundleSnapshot((BundleKey)i, out var slot) && slot.EntriesCount > 0) {
                    // The default weapon must resolve to a blueprint in the collection and the
                    // weight must parse as a WeaponWeight; ability activation may be absent.
                    var parsed = Validation.Join(
                                                 slot.ValidatedBlueprint(
                                                                         source, blueprints,
                                                                         Keys.WeaponSlotDefaultWeapon
                                                                        ), out var weaponId
                                                ).Join(
                                                       slot.ValidatedEnum<WeaponWeight>(
                                                                                        source,
                                                                                        Keys.WeaponSlotWeight
                                                                                       ),
                                                       out var slotWeight
                                                      )
                                             .Join(
                                                   slot.ValidatedEnumOpt<AbilityTriggerKind>(
                                                                                             source,
                                                                                             Keys.WeaponSlotAbilityActivation
                                                                                            ),
                                                   out var abilityTriggerKindOpt
                                                  )
                                             .Produce(
                                                      () => {
                                                          // Enum values are stored by their ToString names,
                                                          // and the weapon by its blueprint id.
                                                          var bundle = new Bundle {
                                                                                      [Keys
                                                                                         .WeaponSlotDefaultWeapon] =
                                                                                          weaponId.Id,
                                                                                      [Keys
                                                                                         .WeaponSlotWeight] =
                                                                                          slotWeight.ToString()
                                                                                  };
    
                                                          if (abilityTriggerKindOpt.TryGet(
                                                               out var abilityTriggerKind)) {
                                                              bundle[Keys.WeaponSlotAbilityActivation] =
                                                                  abilityTriggerKind.ToString();
                                                          }
                                                          return bundle;
                                                      }
                                                     );

                    // Errors from every slot are gathered before returning, so one call reports
                    // all bad slots.
                    if (parsed.IsFail) {
                        parsed.CollectErrorsTo(ref errors);
                    } else {
                        parsedSlots[i] = Maybe<Bundle>.Some(parsed.Model);
                    }
                }
            }

            // Any failed slot makes the whole call fail, discarding the slots that did parse.
            if (errors != null) {
                return errors;
            }

            // Keys are the integer slot indices, the same as in the source, so gaps are kept.
            var result = new Bundle();
            for (var i = 0; i < maxWeaponsCount; i++) {
                if (parsedSlots[i].TryGet(out var slotBundle)) {
                    result[(BundleKey)i] = slotBundle;
                }
            }

            return result;
        }
    }
}
