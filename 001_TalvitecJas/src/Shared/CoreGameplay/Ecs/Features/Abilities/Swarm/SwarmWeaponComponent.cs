/*
 * Server-only component storing the identity of a swarm ability.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm
{
	[Server]
	public class SwarmWeaponComponent : IComponent
	{
		public CcgEntityId swarmAbilityId;
	}
}
