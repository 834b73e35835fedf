/*
 * Client-only request to copy the server's Hank data onto the ability entity with this id.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Hank {
	[Client]
	public class ClientHankAbilityInitRequestComponent : IComponent {
		public CcgEntityId abilityEntityId;
	}
}
