/*
 * Sets up the health regeneration passive for abilities that carry the regeneration component.
 * Tick hit points, tick time and segment count are resolved one by one. Each comes from the
 * faction ability attributes when present. Otherwise it comes from the character's own attributes
 * at its level and perks, and failing that from the values on the ability blueprint. The results
 * are written to the character's regeneration components, with segments starting full.
 */
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Abilities;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Meta.Model.Upgrades;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HealthRegenerationPassive {
	public class ServerCreateHealthRegenerationPassiveAbilitySystem : InitCharacterAbilityBase {
		readonly JasGameConfig _gameConfig;

		/// <summary>
		/// The predicate passed to the base picks which abilities this system initialises.
		/// </summary>
		public ServerCreateHealthRegenerationPassiveAbilitySystem(JasGameConfig gameConfig, Contexts contexts, IEntityIdentityFactory idFactory) : base(contexts, gameConfig, idFactory, ability => ability.hasHealthRegenerationPassiveAbility) {
			_gameConfig = gameConfig;
		}
		
		protected override void InitAbility(Contexts contexts, ServerEntity character, ServerEntity ability, ClientEntity blueprint) {
			var characterComponent = character.character;
			var obsoleteDescription = blueprint.healthRegenerationPassiveAbility;
			var characterDescription = _gameConfig.Characters[characterComponent.id];
			// None when the character has no faction or its faction has no ability entry.
			var factionAbilityDescription = characterDescription.Faction.FlatMap(faction => _gameConfig.FactionAbilities.FindBy(faction));
			var level = characterComponent.level;
			var perksLevels = characterComponent.perksLevels;
			var attrs = MetaPredefinedAttributes.BastionRegeneration;
			// Precedence is faction ability value, then character value, then blueprint value; for
			// example, a faction lacking the attribute falls back to the character description.
			var tickHitPoints = factionAbilityDescription.FlatMap(factionAbility => factionAbility.GetActualValue(level, perksLevels, attrs.HitPointsPerTick))
				.GetOrElse(() => characterDescription.GetActualValue(level, perksLevels, attrs.HitPointsPerTick).GetOrElse(obsoleteDescription.regenerateHitPointsPerTick.value)).AsInt();
			var tickTime = (float)factionAbilityDescription.FlatMap(factionAbility => factionAbility.GetActualValue(level, perksLevels, attrs.TickTime))
				.GetOrElse(() => characterDescription.GetActualValue(level, perksLevels, attrs.TickTime).GetOrElse(obsoleteDescription.regenerateTickTime.value)).AsDouble();
			var segments = factionAbilityDescription.FlatMap(fa => fa.GetActualValue(level, perksLevels, attrs.RegenerationSegments))
				.GetOrElse(() => characterDescription.GetActualValue(level, perksLevels, attrs.RegenerationSegments).GetOrElse(obsoleteDescription.regenerationSegments.value)).AsInt();
			// GetOrAdd reuses an existing component, so running again overwrites values instead of
			// adding a second component.
			var regenerationComponent = character.GetOrAdd<HealthRegenerationComponent>();
			regenerationComponent.health.value = (uint)tickHitPoints;
			regenerationComponent.tickTime.value = tickTime;
			var regenerationSegmentsComponent = character.GetOrAdd<HealthRegenerationSegmentsComponent>();
			regenerationSegmentsComponent.max.value = segments;
			// Current equals max, so the character starts with every segment available.
			regenerationSegmentsComponent.current.value = segments;
			// Only the segments component is marked for public replication here.
			ReplicationUtils.AddReplication<HealthRegenerationSegmentsComponent>(character, ReplicationKind.Public);
		}
	}
}
