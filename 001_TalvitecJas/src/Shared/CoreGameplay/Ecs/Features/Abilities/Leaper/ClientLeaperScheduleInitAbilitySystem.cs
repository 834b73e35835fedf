/*
 * Reacts to Ability components being added on the server context. For each entity that also
 * carries LeaperAbility, it creates a client request entity holding that entity's identity, for
 * ClientLeaperInitAbilitySystem to resolve.
 */
using Entitas;
using System.Collections.Generic;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Leaper
{
    /// <inheritdoc />
    public class ClientLeaperScheduleInitAbilitySystem : ReactiveSystem<ServerEntity>
    {
        private readonly Contexts _contexts;

        /// <inheritdoc />
        public ClientLeaperScheduleInitAbilitySystem(Contexts contexts) :
            base(contexts.server)
        {
            _contexts = contexts;
        }

        /// <inheritdoc />
        protected override ICollector<ServerEntity> GetTrigger(IContext<ServerEntity> context)
        {
            // CreateCollector with a bare matcher collects entities when Ability is added.
            return context.CreateCollector(ServerMatcher.Ability);
        }

        /// <inheritdoc />
        protected override bool Filter(ServerEntity entity)
        {
            // Ability is rechecked because it may be removed before Execute, and the work is
            // limited to leaper abilities.
            return entity.hasAbility && entity.hasLeaperAbility;
        }

        /// <inheritdoc />
        protected override void Execute(List<ServerEntity> serverAbilities)
        {
            foreach (var serverAbility in serverAbilities)
            {
                var request = _contexts.client.CreateEntity();
                request.AddClientLeaperInitAbilityRequest(serverAbility.entityIdentity.value);
            }
        }
    }
}
