/*
 * Server-only component that carries one energy shield barrier value for a faction perk trigger.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.SelfEnergyShield
{
	[Server]
	public class SelfEnergyShieldFactionPerkTriggerDescriptionComponent : IComponent
	{
		public float energyShieldBarrier;
	}
}
