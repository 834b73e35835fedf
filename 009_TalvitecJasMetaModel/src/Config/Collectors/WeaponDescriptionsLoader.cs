/*
 * Builds a dictionary of weapon descriptions keyed by blueprint id from every config blueprint
 * carrying the weapon tag, attaching requirements extracted from the blueprint's data and a hidden
 * flag taken from the hidden tag.
 */
using System.Collections.Generic;
using Talvitec.Jas.Meta.Model.Unlocks;
using Talvitec.Jas.Meta.Model.Unlocks.Config;
using Talvitec.Jas.Meta.Model.Weapons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Config.Collectors
{
    public static class WeaponDescriptionsLoader
    {
        public static IReadOnlyDictionary<BlueprintId, WeaponDescription> LoadWeapons(GameConfig source)
        {
            var weapons = new Dictionary<BlueprintId, WeaponDescription>();

            foreach (var weapon in source.Blueprints.FindByTag(Weapon.Tag))
            {
                var requirements = RequirementsConfig.ExtractFromEnrichedIntermediateConfig(weapon, weapon.Data);
                var weaponDescription = new WeaponDescription(weapon, requirements, weapon.HasTag(Tags.Hidden));
                // Dictionary.Add throws if two weapons share an Id.
                weapons.Add(weaponDescription.Id, weaponDescription);
            }

            return weapons;
        }
    }
}
