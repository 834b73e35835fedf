/*
 * Turns each config blueprint tagged as a character into a new Blueprint whose data is a
 * normalized bundle: hit points, max speed, ability id, weapon slots, an optional asset and
 * progression, unlock requirements and the raw source data. The field validations are chained with
 * Join, and Produce builds the bundle from their out values. Weapon slots come from
 * CharacterWeaponSlotsParser. Characters with requirements also register a deferred step that
 * links them to rewards once rewards and account progression are available. Errors from all
 * characters are merged, and any error turns the whole result into a failure.
 */
using System.Collections.Generic;
using System.Linq;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Meta.Model.Rewards;
using Talvitec.Jas.Meta.Model.Unlocks;
using Talvitec.Jas.Meta.Model.Unlocks.Config;
using Talvitec.Jas.Meta.Model.Upgrades;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Characters {
    public static class CharacterDescriptionsParser {

        /// <summary>
        /// Returns the list of built blueprints only when no character failed; otherwise it returns
        /// only the collected errors, and the characters that did parse are dropped.
        /// </summary>
        public static Validated<List<Blueprint>, Error> Parse(GameConfig source,
                                                              DeferredValidation deferredValidation) {
            // Stays null until the first failure, so whether it is null decides which of the two
            // results is returned.
            List<Error>? errors = null;
            var result = new List<Blueprint>();
            
            var blueprints = source.Blueprints;
            // Only blueprints carrying Character.Tag are parsed; other blueprints in the config
            // are ignored.
            foreach (var characterBlueprint in blueprints.FindByTag(Character.Tag)) {
                var attr = MetaPredefinedAttributes.Character;

                // The out variables hp, speed, abilityId, assetOpt, weapons, progressionOpt and
                // requirements are read inside Produce. Weapon slots are read only up to
                // Character.MaxWeaponSlotNumber, so higher slot keys in the source are ignored.
                var parsed = Validation.Join(
                                            characterBlueprint.ValidatedInt(Keys.Hp), out var hp
                                           ).Join(
                                                  characterBlueprint.ValidatedFloat(attr.MaxSpeed), out var speed
                                                 ).Join(
                                                        characterBlueprint.ValidatedNotEmptyString(Keys.AbilityId),
                                                        out var abilityId
                                                       )
                                          .Join(
                                                characterBlueprint.ValidatedStringOpt(
                                                                                      characterBlueprint,
                                                                                      Keys.Asset
                                                                                     ), out var assetOpt
                                               )
                                          .Join(
                                                CharacterWeaponSlotsParser.BuildWeaponSlotsBundle(
                                                                                                  source.Blueprints,
                                                                                                  characterBlueprint,
                                                                                                  Character
                                                                                                     .MaxWeaponSlotNumber
                                                                                                     .Number
                                                                                                 ), out var weapons
                                               )
                                          .Join(
                                                UpgradableItemProgressionParser.Parse(
                                                                                      source, characterBlueprint
                                                                                     ), out var progressionOpt
                                               )
                                          .Join(
                                                RequirementsConfig.ExtractFromRawConfig(
                                                                                        characterBlueprint.Data,
                                                                                        characterBlueprint,
                                                                                        deferredValidation
                                                                                       ), out var requirements
                                               )
                                          .Produce(() => {
                                                       // Speed is validated as a float but stored as a
                                                       // double. weapons is the per-slot bundle keyed by
                                                       // integer slot index.
                                                       var bundle = new Bundle {
                                                                                   [Keys.Hp] = hp,
                                                                                   [attr
                                                                                      .MaxSpeed] = (double)speed,
                                                                                   [Keys.WeaponSlots] = weapons,
                                                                                   [Keys.AbilityId] = abilityId
                                                                               };
                    
                                                       // Asset is optional, so its key is left out, not set
                                                       // empty, when the source has none.
                                                       if (assetOpt.TryGet(out var asset)) {
                                                           bundle[Keys.Asset] = asset;
                                                       }
                    
                                                       // Requirements are merged into the bundle and linked
                                                       // to rewards only when there is at least one.
                                                       if (!requirements.IsEmpty) {
                                                           RequirementsConfig.EnrichIntermediateConfig(
                                                                bundle, requirements
                                                               );
                    
                                                           // The callback captures this character's id and
                                                           // requirements and runs later with a context that
                                                           // supplies Rewards and AccountProgression, which
                                                           // this parser does not have.
                                                           deferredValidation.Register(ctx => {
                                                                UnlocksToRewardsLinker.Link(
                                                                     RewardThingCategory
                                                                        .CharacterUnlock,
                                                                     characterBlueprint.Id,
                                                                     requirements, ctx.Rewards,
                                                                     ctx.AccountProgression
                                                                    );
                    
                                                                // This callback reports no errors of its own;
                                                                // anything Link does is not turned into validation
                                                                // errors here.
                                                                return Enumerable.Empty<Error>();
                                                            }
                                                                     );
                                                       }
                    
                                                       if (progressionOpt.TryGet(out var progression)) {
                                                           bundle[Keys.Progression] = progression;
                                                       }
                    
                                                       // Keeps the untouched source data alongside the
                                                       // parsed fields.
                                                       bundle[Keys.OriginalData] = characterBlueprint.Data;
                    
                                                       // The new blueprint keeps the source id, copies the
                                                       // tags into a fresh set, and freezes the bundle as a
                                                       // snapshot.
                                                       return new Blueprint(
                                                                            characterBlueprint.Id,
                                                                            bundle.CreateSnapshot(),
                                                                            new HashSet<Tag>(
                                                                                 characterBlueprint.Tags
                                                                                )
                                                                           );
                                                   }
                                                  );
            
            // A failing character adds its errors and the loop moves on, so one run reports
            // problems across all characters.
            if (parsed.IsFail) {
                parsed.CollectErrorsTo(ref errors);
            } else {
                result.Add(parsed.Model);
            }
            }

            // Any collected error takes precedence over the list; with no character blueprints the
            // result is an empty list.
            return errors ?? (Validated<List<Blueprint>, Error>)result;
        }
    }
}
