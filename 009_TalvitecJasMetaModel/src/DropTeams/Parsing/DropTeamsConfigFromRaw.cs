/*
 * Parses the raw drop-team config into a DropTeamsConfig. For each faction in Faction.All it looks
 * up that faction's drop-team blueprint and parses each data bundle into a slot: an optional
 * predefined character with weapons, plus unlock requirements. Errors are collected through
 * StripErrors into one list that starts as null, and any error turns the whole result into a
 * failure. Checks that need other sections (whether a weapon exists, linking requirements to
 * rewards) are registered on the shared DeferredValidation, so the caller must call Execute after
 * parsing.
 */
using System.Collections.Generic;
using System.Linq;
using Talvitec.Jas.Meta.Model.Characters;
using Character = Talvitec.Jas.Meta.Model.Characters.Character;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Meta.Model.Rewards;
using Talvitec.Jas.Meta.Model.Unlocks;
using Talvitec.Jas.Meta.Model.Unlocks.Config;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.DropTeams.Parsing
{
    internal static class DropTeamsConfigFromRaw
    {
        internal static Validated<DropTeamsConfig, Error> Parse(GameConfig rawGameConfig, DeferredValidation deferredValidation)
        {
            // Stays null until the first error, so a null list means everything parsed.
            List<Error> errors = null;
            var slotsByFaction = new Dictionary<Faction, IReadOnlyList<DropTeamSlotDescription>>(Faction.All.Count);

            foreach (Faction faction in Faction.All)
            {
                var maybeSlotsBlueprint = rawGameConfig.Blueprints.FindById(Keys.Id(faction));
                if (!maybeSlotsBlueprint.TryGet(out Blueprint blueprint))
                {
                    (errors ??= new List<Error>()).Add(new Error("", "", $"Missed dropteam configuration for {faction.Name} faction"));
                    continue;
                }
                // Any slot errors are added to errors, which makes Parse return a failure instead
                // of a config.
                slotsByFaction[faction] = ParseSlots(blueprint, faction, deferredValidation).StripErrors(ref errors);
            }

            // The error list converts implicitly to a failed Validated, so a config is built only
            // when every faction parsed cleanly.
            return errors ?? new Validated<DropTeamsConfig, Error>
                             (
                                 new DropTeamsConfig(slotsByFaction)
                             );
        }

        private static Validated<IReadOnlyList<DropTeamSlotDescription>, Error> ParseSlots(Blueprint blueprint, Faction faction, DeferredValidation deferredValidation)
        {
            List<Error> errors = null;
            // The bundle's position i becomes the slot index used in the deferred reward link id.
            var dropTeamSlots = blueprint.DataList
                                         .Select((bundle, i) => ParseSlot(blueprint, bundle, faction, i, deferredValidation))
                                         .StripErrors(ref errors)
                                         .ToList();
            if (errors != null)
            {
                return errors;
            }
            // These structural checks run only after every slot parsed without error.
            if (dropTeamSlots.Count == 0)
            {
                return new Error(blueprint.Source(), "", "There are no dropteam slots");
            }
            // For example, slots [requirements only, predefined character] fail here because slot
            // 0 has no character.
            if (!dropTeamSlots[0].PredefinedCharacter.HasValue)
            {
                return new Error(blueprint.Source(), Keys.Raw.PredefinedCharacterId.Location(), "There is no predefined character in the first dropteam slot");
            }

            return dropTeamSlots;
        }

        private static Validated<DropTeamSlotDescription, Error> ParseSlot(Blueprint sourceBlueprint, BundleSnapshot bundle, Faction faction, int slotIndex, DeferredValidation deferredValidation)
        {
            List<Error> errors = null;
            // Both parts are parsed before checking errors, so problems in the character and in
            // the requirements are reported together.
            var predefinedCharacter = ParseInitialCharacter(sourceBlueprint, bundle, deferredValidation).StripErrors(ref errors);
            var requirements        = RequirementsConfig.ExtractFromRawConfig(bundle, sourceBlueprint, deferredValidation).StripErrors(ref errors);
            if (errors != null)
            {
                return errors;
            }

            // A slot is either predefined or unlocked by requirements; a slot with neither is
            // accepted.
            if (predefinedCharacter.HasValue && !requirements.IsEmpty)
            {
                return new Error(sourceBlueprint.Source(), Keys.Raw.PredefinedCharacterId.Location(), "Predefined character specified in slot with unlock requirements");
            }

            if (!requirements.IsEmpty)
            {
                // The slot id is the faction name, an underscore and the slot index, so slot 2 of
                // a faction named X links as "X_2". This validator yields no error of its own; it
                // only defers the linker call until the rewards and account progression exist.
                deferredValidation.Register(ctx =>
                {
                    UnlocksToRewardsLinker.Link(
                                                RewardThingCategory.DropTeamSlotUnlock,
                                                BlueprintId.ValueOf($"{faction.Name}_{slotIndex}"),
                                                requirements,
                                                ctx.Rewards,
                                                ctx.AccountProgression);
                    return Enumerable.Empty<Error>();
                });
            }

            return new DropTeamSlotDescription(requirements, predefinedCharacter);
        }

        private static Validated<Maybe<PlayerInitialDropTeamMember>, Error> ParseInitialCharacter(Blueprint sourceBlueprint, BundleSnapshot bundle, DeferredValidation deferredValidation)
        {
            List<Error> errors = null;
            var characterIdMaybe =
                    bundle.ValidatedStringOpt(sourceBlueprint, Keys.Raw.PredefinedCharacterId)
                          .Map(opt => opt.Map(BlueprintId.ValueOf))
                          .StripErrors(ref errors);

            // Weapon slots are numbered from 1, so list index i holds slot i+1, with None for an
            // empty slot. Weapons are parsed even when no character id is given, so their errors
            // and deferred checks still apply.
            var weapons = Enumerable.Range(1, Character.MaxWeaponSlotNumber.Number)
                                    .Select(slotNumber => ParseWeapon(sourceBlueprint, bundle, slotNumber, deferredValidation))
                                    .StripErrors(ref errors)
                                    .ToList();

            if (errors != null)
            {
                return errors;
            }

            // With no character id, the parsed weapons are discarded and the slot has no
            // predefined character.
            if (!characterIdMaybe.TryGet(out BlueprintId characterId))
            {
                return Maybe<PlayerInitialDropTeamMember>.None;
            }

            return Maybe.Some(new PlayerInitialDropTeamMember(characterId, weapons));
        }

        private static Validated<Maybe<BlueprintId>, Error> ParseWeapon(Blueprint sourceBlueprint, BundleSnapshot bundleSnapshot, int slotNumber, DeferredValidation deferredValidation)
        {
            // Slot 3, for example, reads the key "Weapon3".
            BundleKey key = Keys.Raw.PredefinedCharacterWeaponId(slotNumber);
            var getWeaponIdResult =
                    bundleSnapshot.ValidatedStringOpt(sourceBlueprint, key)
                                  .Map(opt => opt.Map(BlueprintId.ValueOf));
            // A malformed value is returned as is and registers no deferred check.
            if (getWeaponIdResult.IsFail)
            {
                return getWeaponIdResult;
            }

            if (getWeaponIdResult.Model.TryGet(out BlueprintId weaponId))
            {
                deferredValidation.Register(ctx =>
                {
                    // Checked later by id against every weapon blueprint; an empty ctx.Weapons
                    // makes each referenced weapon unknown.
                    if (ctx.Weapons.All(w => w.Id != weaponId))
                    {
                        return new[] { new Error(sourceBlueprint.Source(), key.Location(), "Unknown weapon: " + weaponId.Value ) };
                    }

                    return Enumerable.Empty<Error>();
                });
            }

            return getWeaponIdResult.Model;
        }
    }
}
