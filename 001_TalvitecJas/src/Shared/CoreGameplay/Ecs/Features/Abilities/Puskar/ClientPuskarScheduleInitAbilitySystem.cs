/*
 * Turns each server entity that gains an Ability component and also has a Puskar ability into one
 * client spawn request carrying its identity. The client init system resolves that request later.
 */
using System.Collections.Generic;
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Puskar
{
    public class ClientPuskarScheduleInitAbilitySystem : ReactiveSystem<ServerEntity>
    {
        private readonly Contexts _contexts;

        public ClientPuskarScheduleInitAbilitySystem(
            Contexts contexts) : base(contexts.server)
        {
            _contexts = contexts;
        }

        protected override ICollector<ServerEntity> GetTrigger(IContext<ServerEntity> context) =>
            context.CreateCollector(ServerMatcher.Ability);

        /// <summary>
        /// Rechecks both components, since they may be gone by the time the collected entities are
        /// processed.
        /// </summary>
        protected override bool Filter(ServerEntity entity) => entity.hasAbility && entity.hasPuskarAbility;

        protected override void Execute(List<ServerEntity> abilities)
        {
            foreach (var ability in abilities)
            {
                _contexts.client.CreateEntity().AddClientPuskarAbilitySpawnRequest(ability.entityIdentity.value);
            }
        }
    }
}
