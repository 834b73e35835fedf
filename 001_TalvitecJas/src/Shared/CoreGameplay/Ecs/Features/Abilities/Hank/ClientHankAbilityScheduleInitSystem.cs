/*
 * Watches the server context for entities gaining an Ability component. For each one that also
 * holds a Hank component, it creates a client request entity carrying the ability's identity,
 * which ClientHankAbilityInitSystem then serves.
 */
using System.Collections.Generic;
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Hank {
	public class ClientHankAbilityScheduleInitSystem : ReactiveSystem<ServerEntity> {
		readonly Contexts _contexts;
		
		public ClientHankAbilityScheduleInitSystem(Contexts contexts) : base(contexts.server) {
			_contexts = contexts;
		}
		
		protected override ICollector<ServerEntity> GetTrigger(IContext<ServerEntity> context) {
			return context.CreateCollector(ServerMatcher.Ability);
		}
		
		protected override bool Filter(ServerEntity entity) {
			return entity.hasAbility && entity.hasHankAbility;
		}
		
		protected override void Execute(List<ServerEntity> newAbilities) {
			foreach (var ability in newAbilities) {
				_contexts.client.CreateEntity().AddClientHankAbilityInitRequest(ability.entityIdentity.value);
			}
		}
	}
}
