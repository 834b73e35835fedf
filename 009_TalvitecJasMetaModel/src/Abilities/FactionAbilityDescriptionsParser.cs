/*
 * Builds one ability blueprint per faction from the game config, using the perk progression parser
 * for the content. Factions are parsed one by one and their errors are gathered, so one failing
 * faction does not hide errors in the others, and any error fails the whole result. A faction
 * whose progression parses to no value is skipped without an error.
 */
using System.Collections.Generic;
using Talvitec.Jas.Meta.Model.Upgrades;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
namespace Talvitec.Jas.Meta.Model.Abilities {
	public static class FactionAbilityDescriptionsParser {
		public static Validated<List<Blueprint>, Error> Parse(GameConfig source) {
			var definitions = new List<Blueprint>();
			
			// Stays null until the first error is collected, so a non-null list after the loop is
			// what marks failure.
			List<Error> errors = null;
			
			foreach (var faction in Faction.All) {
				var factionAbilityDefinition = ParseFactionAbility(source, faction);
				if (factionAbilityDefinition.CollectErrorsTo(ref errors)) {
					continue;
				}
				if (factionAbilityDefinition.Model.TryGet(out var value)) {
					definitions.Add(value);
				}
			}
			
			if (errors != null) {
				return Validated.Fail(errors);
			}

			return Validated.Success(definitions);
		}
		
		static Validated<Maybe<Blueprint>, Error> ParseFactionAbility(
			GameConfig source, 
			Faction faction
		)  {
			var id = BlueprintId.ValueOf(faction.Name + FactionAbilityDefinitions.FactionAbilitySuffix);
			
			// This temporary blueprint has the final id but an empty bundle and no tags; it is
			// passed to the progression parser, and the returned blueprint is built afresh.
			var result = new Blueprint(id, BundleSnapshot.Empty, new HashSet<Tag>());

			var upgradableItemPerkProgressionParserValidated = UpgradableItemPerkProgressionParser.Parse(
				source, result
			);
			if (upgradableItemPerkProgressionParserValidated.IsFail) {
				return Validated.Fail(upgradableItemPerkProgressionParserValidated.Errors);
			}
			
			if (!upgradableItemPerkProgressionParserValidated.Model.TryGet(out var valueToBind)) {
				return Validated.Success(Maybe<Blueprint>.None);
			}
			
			// The parsed perk progressions are stored under the progression key, and the faction
			// ability tag is added so the blueprint can be found by tag.
			var bundage = new Bundle {
				[UpgradableItemDefinitions.Progression.Cfg.Internal.PerkProgressions] = valueToBind
			};
			return Validated.Success(
				Maybe.Some(
					new Blueprint(
						id,
						bundage.CreateSnapshot(),
						new HashSet<Tag> {
							FactionAbilityDefinitions.FactionAbilityTag
						}
					)
				)
			);
		}
	}
}
