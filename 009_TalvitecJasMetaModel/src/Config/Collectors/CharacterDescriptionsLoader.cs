/*
 * Builds a lookup of character descriptions from every blueprint tagged as a character, combining
 * each blueprint's unlock requirements, its weapon slots and whether it carries the hidden tag.
 * Entries are keyed by the description's own id.
 */
using System.Collections.Generic;
using Talvitec.Jas.Meta.Model.Characters;
using Character = Talvitec.Jas.Meta.Model.Characters.Character;
using Talvitec.Jas.Meta.Model.Unlocks.Config;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Config.Collectors
{
    public static class CharacterDescriptionsLoader
    {
        public static IReadOnlyDictionary<BlueprintId, CharacterDescription> LoadCharacters(GameConfig source)
        {
            var characters = new Dictionary<BlueprintId, CharacterDescription>();

            foreach (var blueprint in source.Blueprints.FindByTag(Character.Tag))
            {
                var requirements = RequirementsConfig.ExtractFromEnrichedIntermediateConfig(blueprint, blueprint.Data);
                var weaponSlots = CharacterWeaponSlotsCollector.CollectFrom(blueprint.Data);

                var desc = new CharacterDescription(blueprint, weaponSlots, requirements,
                    blueprint.HasTag(Tags.Hidden));
                // Dictionary.Add throws if two character blueprints produce the same description
                // id, so a duplicate stops the whole load instead of one entry overwriting the
                // other.
                characters.Add(desc.Id, desc);
            }

            return characters;
        }
    }
}
