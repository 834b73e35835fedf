/*
 * Adds a Hank component to a client entity from plain values. HankUnityAbilityDescription uses it
 * to fill meta data holders.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Hank {
	public static class HankAbilityComponentCompanion {
		public static void AddHankAbility(this ClientEntity entity, float duration, float cooldown, float stopTime, int temporaryHp, float speedFactor) {
			var hankComponent = entity.CreateComponent<HankAbilityComponent>(ClientComponentsLookup.HankAbility);
			// The component is added first, and its fields are then written through the same
			// reference, so the entity holds these values.
			entity.AddComponent(ClientComponentsLookup.HankAbility, hankComponent);
			hankComponent.duration.value = duration;
			hankComponent.cooldown.value = cooldown;
			hankComponent.stopTime.value = stopTime;
			hankComponent.temporaryHp.value = temporaryHp;
			hankComponent.speedFactor.value = speedFactor;
		}
	}
}
