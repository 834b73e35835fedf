/*
 * Turns the intermediate game config into a drop-team config by reading one blueprint per faction
 * in Faction.All. Each blueprint's slots list is read in order, and each entry becomes a slot
 * description. A slot description pairs the unlock requirements for the slot with an optional
 * predefined character and that character's weapons. Requirements are extracted with the faction
 * blueprint as the target, so each slot is read in the context of its faction.
 */
using System.Collections.Generic;
using System.Linq;
using Talvitec.Jas.Meta.Model.Characters;
using Character = Talvitec.Jas.Meta.Model.Characters.Character;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Meta.Model.Unlocks;
using Talvitec.Jas.Meta.Model.Unlocks.Config;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.DropTeams.Parsing
{
    internal static class DropTeamsConfigFromIntermediate
    {
        internal static DropTeamsConfig Transform(GameConfig intermediateConfig)
        {
            // The dictionary holds one entry per faction; the capacity matches Faction.All so that
            // no resizing happens while it fills.
            var config = new Dictionary<Faction, IReadOnlyList<DropTeamSlotDescription>>(Faction.All.Count);
            foreach (var faction in Faction.All)
            {
                config[faction] = SlotsFrom(intermediateConfig.Blueprints.GetById(Keys.Id(faction)));
            }
            return new DropTeamsConfig(config);
        }

        private static IReadOnlyList<DropTeamSlotDescription> SlotsFrom(Blueprint blueprint)
        {
            // The slots list is read by position, so slot i of the result is entry i of the list.
            var slotsList = blueprint[Keys.Intermediate.SlotsList].AsBundleSnapshot();
            var list = new List<DropTeamSlotDescription>(slotsList.EntriesCount);
            for (var i = 0; i < slotsList.EntriesCount; i++)
            {
                list.Add(SlotFrom(blueprint, slotsList[i].AsBundleSnapshot()));
            }
            return list;
        }

        private static DropTeamSlotDescription SlotFrom(Blueprint target, BundleSnapshot bundle)
        {
            // The whole faction blueprint is passed along with the slot bundle, which lets
            // requirement extraction resolve data outside the slot entry.
            var requirements = RequirementsFrom(target, bundle);
            var character = CharacterFrom(bundle);
            return new DropTeamSlotDescription(requirements, character);
        }

        private static Maybe<PlayerInitialDropTeamMember> CharacterFrom(BundleSnapshot bundle)
        {
            // A slot with no predefined character bundle yields None, which means the slot carries
            // no preset member.
            if (!bundle.TryGetAsBundleSnapshot(Keys.Intermediate.DropTeamSlot.PredefinedCharacter, out var characterBundle))
            {
                return Maybe<PlayerInitialDropTeamMember>.None;
            }
            var characterId = characterBundle[Keys.Intermediate.DropTeamSlot.Character.CharacterId].AsBlueprintId();
            // The array always has MaxWeaponSlotNumber entries; any slot not filled below keeps
            // the array element's default value.
            var weapons = new Maybe<BlueprintId>[Character.MaxWeaponSlotNumber.Number];
            if (!characterBundle.TryGetAsBundleSnapshot(Keys.Intermediate.DropTeamSlot.Character.WeaponSlotsList, out var weaponsBundle))
            {
                // A character without a weapon list still gets a full-length, unfilled weapons
                // array.
                return new PlayerInitialDropTeamMember(characterId, weapons);
            }
            // Only keys 0 through MaxWeaponSlotNumber - 1 are read; list entries at other keys are
            // ignored, and a missing key leaves that slot unset.
            for (var i = 0; i < Character.MaxWeaponSlotNumber.Number; i ++)
            {
                if (weaponsBundle.TryGetAsBlueprintId(i, out var weaponId))
                {
                    weapons[i] = Maybe.Some(weaponId);
                }
            }
            return new PlayerInitialDropTeamMember(characterId, weapons);
        }

        private static Requirements RequirementsFrom(Blueprint target, BundleSnapshot bundle)
        {
            return RequirementsConfig.ExtractFromEnrichedIntermediateConfig(target, bundle);
        }
    }
}
