using System.Collections.Generic;
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm
{
    /// <summary>
    /// Reacts to SwarmAbility replicated onto server entities and creates one client request per
    /// collected entity.
    /// </summary>
    public class SwarmClientScheduleInitAbilitySystem : ReactiveSystem<ServerEntity>
    {
        private readonly Contexts _contexts;

        public SwarmClientScheduleInitAbilitySystem(Contexts contexts) : base(contexts.server)
        {
            _contexts = contexts;
        }

        protected override ICollector<ServerEntity> GetTrigger(IContext<ServerEntity> context)
        {
            return context.CreateCollector(ServerMatcher.SwarmAbility);
        }

        protected override bool Filter(ServerEntity entity)
        {
            // Re-checked because the component may have been removed after the entity was
            // collected.
            return entity.hasSwarmAbility;
        }

        protected override void Execute(List<ServerEntity> serverAbilities)
        {
            // Create request for any new ability.
            // The ability view and controller should be already created at this moment.
            // The ability settings should be replicated already, because condition is about
            // server entity.
            foreach (var serverEntity in serverAbilities)
            {
                // The request lives on the client context so SwarmClientInitAbilitySystem can
                // retry it until the client ability appears.
                var request = _contexts.client.CreateEntity();
                request.AddSwarmClientInitAbilityRequest(serverEntity.entityIdentity.value);
            }
        }
    }
}
