/*
 * Gives each faction's ability a blueprint id and a tag, and wraps the ability as an upgradable
 * item that has no base blueprint. The id is the faction name followed by the fixed suffix, and
 * both the loader and the parser build ids in this form.
 */
using JetBrains.Annotations;
using Talvitec.Jas.Meta.Model.Upgrades;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
namespace Talvitec.Jas.Meta.Model.Abilities {
	public static class FactionAbilityDefinitions {
		[PublicAPI]
		public static BlueprintId Id(Faction faction) {
			return BlueprintId.ValueOf(faction.Name + FactionAbilitySuffix);
		}
		
		public static readonly Tag FactionAbilityTag = Tag.ValueOf("faction_ability");
		/// <summary>
		/// The suffix goes after the faction name, so a faction named X gets the id
		/// "XFactionAbility".
		/// </summary>
		public static readonly string FactionAbilitySuffix = "FactionAbility";
	}

	public class FactionAbilityDescription : UpgradableItemDescriptionTrait {
		public readonly Faction Faction;

		public FactionAbilityDescription(
			Faction faction,
			UpgradableItemDescription progression
		) {
			Progression = progression;
			Faction = faction;
		}

		public Maybe<Blueprint> Base => Maybe<Blueprint>.None;
		public UpgradableItemDescription Progression { get; }
	}
}
