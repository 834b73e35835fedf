/*
 * Registers the client Hank init systems: one queues a request for each new server Hank ability,
 * and the other copies that ability's data over.
 */
using Entitas;
using Talvitec.Jas.Client.CoreGameplay;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Hank {
	public static class ClientHankAbilityGameModule {
		public static void Init(Contexts contexts, ClientGameBuilder gameBuilder) {
			gameBuilder.AddInitAbilitySystem(new ClientHankAbilityInitSystem(contexts));
			gameBuilder.AddInitAbilitySystem(new ClientHankAbilityScheduleInitSystem(contexts));
		}
	}
}
