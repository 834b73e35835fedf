/*
 * Server logic for the Hank damage shield. Once a timed Hank ability has been active for at least
 * stopTime, an absorber entity is created under the ability's parent. The absorber soaks
 * temporaryHp of damage and is destroyed after duration. When the absorber's health is gone, the
 * ability is deactivated as interrupted and the absorber is destroyed. On deactivation, absorberId
 * is cleared so a later activation can create a fresh absorber.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Hank {
	public class ServerHankAbilityDamageAbsorbSystem : IExecuteSystem {
		readonly Contexts _contexts;
		readonly IEntityIdentityFactory _idFactory;
		readonly IGroup<ServerEntity> _abilitiesWithTimer;
		readonly IGroup<ServerEntity> _abilitiesDeactivated;
		readonly IGroup<ServerEntity> _abilities;

		public ServerHankAbilityDamageAbsorbSystem(Contexts contexts, IEntityIdentityFactory idFactory) {
			_contexts = contexts;
			_idFactory = idFactory;
			// Abilities with an auto-deactivation timer and a parent to shield.
			_abilitiesWithTimer = contexts.server.GetGroup(ServerMatcher.AllOf(
				ServerMatcher.HankAbility, ServerMatcher.AutoDeactivate, ServerMatcher.Parent));
			_abilitiesDeactivated = contexts.server.GetGroup(ServerMatcher.AllOf(
				ServerMatcher.HankAbility, ServerMatcher.DeactivatedInThisFrame, ServerMatcher.Parent));
			_abilities = contexts.server.GetGroup(ServerMatcher.AllOf(
				ServerMatcher.HankAbility));
		}

		public void Execute() {
			// Creation runs first, so a new absorber is checked in the same frame; clearing runs
			// last.
			ActivateAfterTimer();
			UpdateForDamageAbsorb();
			UpdateForDeactivated();
		}

		void UpdateForDeactivated() {
			if (_abilitiesDeactivated.count == 0) {
				return;
			}
			foreach (var ability in _abilitiesDeactivated) {
				var hankAbilityComponent = ability.hankAbility;
				// Clearing re-arms ActivateAfterTimer for the next activation.
				hankAbilityComponent.absorberId = null;
			}
		}

		void ActivateAfterTimer() {
			if (_abilitiesWithTimer.count == 0) {
				return;
			}
			foreach (var ability in _abilitiesWithTimer) {
				var hankAbilityComponent = ability.hankAbility;
				// A non-null absorberId means this activation already has an absorber, so at most
				// one is created per activation.
				if (hankAbilityComponent.absorberId != null) {
					continue;
				}
				var autoDeactivateComponent = ability.autoDeactivate;
				// Elapsed active time. For example, fullTime 10 and timeTillDeactivation 6.5 give
				// 3.5, which with stopTime 3 creates the absorber.
				var timeActive = (autoDeactivateComponent.fullTime - autoDeactivateComponent.timeTillDeactivation);
				if (timeActive < hankAbilityComponent.stopTime.value) {
					continue;
				}
				var parentId = ability.parent.Value;
				hankAbilityComponent.absorberId = AddAbsorber(parentId,(uint)hankAbilityComponent.temporaryHp.value, 
					hankAbilityComponent.duration.value);
			}
		}

		void UpdateForDamageAbsorb() {
			if (_abilities.count == 0) {
				return;
			}
			foreach (var ability in _abilities) {
				var hankAbilityComponent = ability.hankAbility;
				if (hankAbilityComponent.absorberId == null) {
					continue;
				}
				var absorber = _contexts.server.GetEntityWithEntityIdentity(hankAbilityComponent.absorberId);
				// An absorber that can no longer be found is skipped, and its id stays until
				// deactivation clears it.
				if (absorber == null) {
					continue;
				}
				// Losing the health component counts the same as reaching zero.
				if (!absorber.hasHealth || absorber.health.value == 0) {
					ability.RequestInternalDeactivation(DeactivationReason.Interrupted);
					absorber.DestroyImmediately();
				}
			}
		}

		CcgEntityId AddAbsorber(CcgEntityId targetId, uint extraHitPoints, float destroyDelay) {
			var target = _contexts.server.GetEntityWithEntityIdentity(targetId);
			// The absorber is created as a child of the target. Its DamageAbsorber points back at
			// the target with extra-health priority.
			var absorber = _contexts.server.CreateWithParent(_idFactory, target);
			absorber.AddDamageAbsorber(targetId, DamageAbsorbersPriority.ExtraHealth);
			absorber.AddMaxHealth(extraHitPoints);
			absorber.AddHealth(extraHitPoints);
			// The destroy delay of duration ends the shield even if its health is never used up.
			absorber.AddDestroy(destroyDelay);
			absorber.isActive = true;
			// Each component is replicated publicly so clients can see the shield and its health.
			ReplicationUtils.AddReplication<ParentComponent>(absorber, ReplicationKind.Public);
			ReplicationUtils.AddReplication<DamageAbsorberComponent>(absorber, ReplicationKind.Public);
			ReplicationUtils.AddReplication<MaxHealthComponent>(absorber, ReplicationKind.Public);
			ReplicationUtils.AddReplication<HealthComponent>(absorber, ReplicationKind.Public);
			ReplicationUtils.AddReplication<ActiveComponent>(absorber, ReplicationKind.Public);
			return absorber.entityIdentity.value;
		}
	}
}
