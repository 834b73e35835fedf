/*
 * Validates the bot drop-team blueprints in the game config and rebuilds them into normalized
 * blueprints. For each faction, Parse finds the blueprints tagged Bot plus that faction's tag and
 * records their ids in spentBlueprintIds. Each team is then validated through CreateDropTeam.
 * CreateDropTeam joins optional team settings with the members built by CreateDropTeamMembers.
 * Each member is read from one data-list entry, and its character and weapon ids must match
 * blueprints in the supplied collections. Errors from every team and member are accumulated rather
 * than stopping at the first one, and any error makes the whole result a failure.
 */
using System.Collections.Generic;
using System.Linq;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Meta.Model.Utils;
using Talvitec.Jas.Meta.Model.Characters;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.DropTeams
{
    public static class PredefinedDropTeamsParser
    {
        /// <summary>
        /// Returns either every rebuilt team blueprint or the full list of errors, never a mix of
        /// the two.
        /// </summary>
        public static Validated<IReadOnlyCollection<Blueprint>, Error> Parse(
            GameConfig source, 
            IReadOnlyCollection<Blueprint> characters,
            IReadOnlyCollection<Blueprint> weapons,
            ICollection<BlueprintId> spentBlueprintIds)
        {
            var acc = new List<Blueprint>();
            List<Error> errors = null;
            foreach (var faction in Faction.All)
            {
                foreach (var blueprint in source.Blueprints
                    .FindByTags(Tags.Bot, faction.Tag)
                    .PassTrough(blueprint => spentBlueprintIds.Add(blueprint.Id)))
                {
                    var validatedTeam = CreateDropTeam(faction.Tag, characters, weapons, blueprint);
                    if (validatedTeam.IsFail)
                    {
                        // A failing team adds its errors and is skipped, and the remaining teams
                        // are still checked so that every problem gets reported.
                        validatedTeam.CollectErrorsTo(ref errors);
                        continue;
                    }
                    acc.Add(validatedTeam.Model);
                }
            }
            // If even one team failed, the successfully built teams are dropped and only the
            // errors are returned.
            return errors != null ? (Validated<IReadOnlyCollection<Blueprint>, Error>) errors : acc;
        }

        private static Validated<Blueprint, Error> CreateDropTeam(
            Tag faction, 
            IReadOnlyCollection<Blueprint> characters, 
            IReadOnlyCollection<Blueprint> weapons, 
            Blueprint blueprint)
        {
            // Every field is validated and joined before Produce builds the result, so a bad field
            // in one place does not hide errors in others. MM defaults to false, and the remaining
            // team settings are optional.
            return 
                ValidationHelpers.ValidatedBool(blueprint, "MM", false).Join(out var useInMatchMaking)
                .Join(ValidationHelpers.ValidatedIntOpt(blueprint, blueprint, "BattleFrom"), out var battleFrom)
                .Join(ValidationHelpers.ValidatedIntOpt(blueprint, blueprint, "BattleTo"), out var battleTo)
                .Join(ValidationHelpers.ValidatedIntOpt(blueprint, blueprint, "FactionLevelFrom", 1), out var factionLevelFrom)
                .Join(ValidationHelpers.ValidatedIntOpt(blueprint, blueprint, "FactionLevelTo", 1), out var factionLevelTo)
                .Join(ValidationHelpers.ValidatedFloatOpt(blueprint, blueprint, "HealthModifier"), out var botHealthModifier)
                .Join(ValidationHelpers.ValidatedFloatOpt(blueprint, blueprint, "DamageModifier"), out var botDamageModifier)
                .Join(CreateDropTeamMembers(characters, weapons, blueprint), out var dropTeamMembers)
                .Join(ValidationHelpers.ValidatedNotEmptyStringOpt(blueprint, "Behaviour"), out var botBehaviour)
                .Produce(() =>
                {
                    var bundle = new Bundle();
                    // Faction levels are stored one lower than configured; for example,
                    // FactionLevelFrom 1 is written as 0 and FactionLevelTo 5 as 4. Battle numbers
                    // are stored as given.
                    factionLevelFrom.Just(level => bundle[PredefinedDropTeamKeys.DropTeamAvailableFromFactionLevel] = level - 1);
                    factionLevelTo.Just(level => bundle[PredefinedDropTeamKeys.DropTeamAvailableToFactionLevel] = level - 1);
                    battleFrom.Just(battleNumber => bundle[PredefinedDropTeamKeys.DropTeamAvailableFromBattle] = battleNumber);
                    battleTo.Just(battleNumber => bundle[PredefinedDropTeamKeys.DropTeamAvailableToBattle] = battleNumber);
                    botBehaviour.Just(botBehaviourName => bundle[PredefinedDropTeamKeys.DropTeamBotBehaviour] = botBehaviourName);
                    botHealthModifier.Just(healthMod => bundle[PredefinedDropTeamKeys.DropTeamBotHealthModifier] = healthMod);
                    botDamageModifier.Just(dmgMod => bundle[PredefinedDropTeamKeys.DropTeamBotDamageModifier] = dmgMod);
                    // The match-making flag is written only when it is true, so a missing key in
                    // the output means false.
                    if (useInMatchMaking)
                    {
                        bundle[PredefinedDropTeamKeys.DropTeamUseInMatchMaking] = true;
                    }

                    var allMembers = new Bundle();
                    // Members are keyed by their slot number, not by their list position. If two
                    // members share a slot number, the later one overwrites the earlier one.
                    foreach (var dropTeamMember in dropTeamMembers)
                    {
                        var index = dropTeamMember[PredefinedDropTeamKeys.MemberSlotNumber].AsInt();
                        allMembers[index] = dropTeamMember;
                    }
                    bundle[PredefinedDropTeamKeys.Members] = allMembers.CreateSnapshot();
                    // The source blueprint's whole data is kept under a custom-data key alongside
                    // the normalized fields.
                    bundle[PredefinedDropTeamKeys.DropTeamCustomData] = blueprint.Data;
                    // The rebuilt blueprint keeps the source id and carries exactly the Bot tag
                    // and the faction tag.
                    return new Blueprint(blueprint.Id, bundle.CreateSnapshot(), new HashSet<Tag> {Tags.Bot, faction});
                });
        }

        /// <summary>
        /// Builds one member per entry in the blueprint's data list, and fails with the errors from
        /// every bad member if any member fails.
        /// </summary>
        private static Validated<List<BundleSnapshot>, Error> CreateDropTeamMembers(
            IReadOnlyCollection<Blueprint> characters,
            IReadOnlyCollection<Blueprint> weapons, 
            Blueprint dropTeamBlueprint)
        {
            List<BundleSnapshot> members = new List<BundleSnapshot>();
            List<Error> errors = null;
            foreach (var memberData in dropTeamBlueprint.DataList)
            {
                var validatedMemberData = CreateDropTeamMember(characters, weapons, dropTeamBlueprint, memberData);
                // CollectErrorsTo returns true for a failed member; that member is left out while
                // the loop goes on to check the others.
                if (validatedMemberData.CollectErrorsTo(ref errors))
                {
                    continue;
                }
                (members ?? (members = new List<BundleSnapshot>())).Add(validatedMemberData.Model);
            }
            return errors != null ? (Validated<List<BundleSnapshot>, Error>) errors : members;
        }

        private static Validated<BundleSnapshot, Error> CreateDropTeamMember(
            IReadOnlyCollection<Blueprint> characters,
            IReadOnlyCollection<Blueprint> weapons, 
            Blueprint dropTeamBlueprint, 
            BundleSnapshot memberData)
        {
            // Slot and Character are required, and Character must be a non-empty string. The
            // weapon fields Weapon1 through Weapon6 are optional.
            return 
                ValidationHelpers.ValidatedInt(memberData, dropTeamBlueprint, "Slot").Join(out var slot)
                .Join(ValidationHelpers.ValidatedNotEmptyString(memberData, dropTeamBlueprint, "Character"), out var characterId)
                .Join(ValidationHelpers.ValidatedStringOpt(memberData, dropTeamBlueprint, "Weapon1"), out var weapon1)
                .Join(ValidationHelpers.ValidatedStringOpt(memberData, dropTeamBlueprint, "Weapon2"), out var weapon2)
                .Join(ValidationHelpers.ValidatedStringOpt(memberData, dropTeamBlueprint, "Weapon3"), out var weapon3)
                .Join(ValidationHelpers.ValidatedStringOpt(memberData, dropTeamBlueprint, "Weapon4"), out var weapon4)
                .Join(ValidationHelpers.ValidatedStringOpt(memberData, dropTeamBlueprint, "Weapon5"), out var weapon5)
                .Join(ValidationHelpers.ValidatedStringOpt(memberData, dropTeamBlueprint, "Weapon6"), out var weapon6)
                .Produce(() =>
                {
                    List<Error> errors = null;
                    // All seven existence checks run before the result is decided, so one member
                    // can report a missing character and several missing weapons at once.
                    EnsureThatExists("Character", dropTeamBlueprint, slot, characters, characterId, ref errors);
                    EnsureThatExists("Weapon", dropTeamBlueprint, slot, weapons, weapon1, ref errors);
                    EnsureThatExists("Weapon", dropTeamBlueprint, slot, weapons, weapon2, ref errors);
                    EnsureThatExists("Weapon", dropTeamBlueprint, slot, weapons, weapon3, ref errors);
                    EnsureThatExists("Weapon", dropTeamBlueprint, slot, weapons, weapon4, ref errors);
                    EnsureThatExists("Weapon", dropTeamBlueprint, slot, weapons, weapon5, ref errors);
                    EnsureThatExists("Weapon", dropTeamBlueprint, slot, weapons, weapon6, ref errors);
                    if (errors != null)
                    {
                        return (Validated<BundleSnapshot, Error>) errors;
                    }
                    
                    // Weapons are keyed 1 through 6, matching the numbers in their field names.
                    // Absent weapons leave gaps, so a member with only Weapon3 gets a bundle
                    // holding key 3 alone.
                    var weaponsBundle = new Bundle();
                    weapon1.Just(id => weaponsBundle[1] = id);
                    weapon2.Just(id => weaponsBundle[2] = id);
                    weapon3.Just(id => weaponsBundle[3] = id);
                    weapon4.Just(id => weaponsBundle[4] = id);
                    weapon5.Just(id => weaponsBundle[5] = id);
                    weapon6.Just(id => weaponsBundle[6] = id);
                    return Validated<BundleSnapshot, Error>.Success(new Bundle
                    {
                        [PredefinedDropTeamKeys.MemberSlotNumber] = slot,
                        [PredefinedDropTeamKeys.MemberCharacter] = characterId,
                        [PredefinedDropTeamKeys.MemberWeapons] = weaponsBundle.CreateSnapshot()
                    }.CreateSnapshot());
                });
        }

        /// <summary>
        /// An absent optional id has nothing to check and adds no error.
        /// </summary>
        private static void EnsureThatExists(string unitType,
            Blueprint dropTeamBlueprint, 
            int slotNumber, 
            IReadOnlyCollection<Blueprint> units, 
            Maybe<string> idOpt, 
            ref List<Error> errors)
        {
            if (!idOpt.TryGet(out var id))
            {
                return;
            }
            EnsureThatExists(unitType, dropTeamBlueprint, slotNumber, units, id, ref errors);
        }

        private static void EnsureThatExists(string unitType,
            Blueprint dropTeamBlueprint, 
            int slotNumber, 
            IReadOnlyCollection<Blueprint> units, 
            string id, 
            ref List<Error> errors)
        {
            // The units collection is searched linearly for a matching id. A miss adds an error
            // such as "Slot: #2" with "Weapon with id 'x' not configured", and the errors list is
            // created on first use.
            var blueprintId = BlueprintId.ValueOf(id);
            if (units.Any(unit => unit.Id == blueprintId))
            {
                return;
            }
            (errors ?? (errors = new List<Error>())).Add(new Error(
                ValidationHelpers.Source(dropTeamBlueprint), 
                $"Slot: #{slotNumber}", $"{unitType} with id '{id}' not configured"));
        }
    }
}
