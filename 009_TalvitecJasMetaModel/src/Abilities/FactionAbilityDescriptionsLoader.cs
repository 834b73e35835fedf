/*
 * Maps each faction to its ability description, read from the blueprint whose id
 * FactionAbilityDefinitions.Id builds. A faction without that blueprint is left out of the
 * dictionary and raises no error, so callers must treat a missing key as having no ability.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Meta.Model.Upgrades;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
namespace Talvitec.Jas.Meta.Model.Abilities {
	public static class FactionAbilityDescriptionsLoader {
		public static IReadOnlyDictionary<Faction, FactionAbilityDescription> Load(GameConfig source) {
			var dictionary = new Dictionary<Faction, FactionAbilityDescription>();

			foreach (var faction in Faction.All) {
				var factionAbilityId = FactionAbilityDefinitions.Id(faction);
				if (source.Blueprints.TryGetById(factionAbilityId, out var blueprint)) {
					UpgradableItemPerkProgressionLoader.Load(blueprint, out var perkProgression);

					// Every faction gets the same fixed value 1 and an empty entry array; only the
					// perk progression read from the blueprint differs between factions.
					var factionAbility = new FactionAbilityDescription(
						faction,
						new UpgradableItemDescription(
							1,
							Array.Empty<UpgradableItemDescription.Entry>(),
							perkProgression
						)
					);
					dictionary.Add(faction, factionAbility);
				}
			}

			return dictionary;
		}
	}
}
