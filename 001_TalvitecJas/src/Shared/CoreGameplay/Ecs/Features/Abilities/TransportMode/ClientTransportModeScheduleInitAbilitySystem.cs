/*
 * Reacts to abilities that gain an Ability component in the server context. For each one that is a
 * transport mode ability, it creates a client-side request entity holding the ability's identity.
 * ClientTransportModeInitAbilitySystem then consumes those requests to finish the client setup.
 */
using System.Collections.Generic;
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.TransportMode
{
    public class ClientTransportModeScheduleInitAbilitySystem : ReactiveSystem<ServerEntity>
    {
        private readonly Contexts _contexts;
    
        public ClientTransportModeScheduleInitAbilitySystem(Contexts contexts)
            : base(contexts.server)
        {
            _contexts = contexts;
        }

        protected override ICollector<ServerEntity> GetTrigger(IContext<ServerEntity> context)
        {
            return context.CreateCollector(ServerMatcher.Ability.Added());
        }

        protected override bool Filter(ServerEntity entity)
        {
            // The collector fires for any ability, so this check keeps only those that also carry
            // TransportModeAbility and still have Ability at execution time.
            return entity.hasAbility && entity.hasTransportModeAbility;
        }

        protected override void Execute(List<ServerEntity> serverAbilities)
        {
            foreach (var entity in serverAbilities)
            {
                // One request is created per collected ability; it holds only the identity, and
                // the consuming system looks up both the server entity and the client entity by
                // it.
                _contexts.client.CreateEntity().AddClientTransportModeInitAbilityRequest(
                    entity.entityIdentity.value
                );
            }
        }
    }
}
