/*
 * Destroys client-side AI controllers when the AiBrain component is removed from a server entity.
 * The collector gathers those removals, and the filter keeps only entities that still have an
 * identity. Execute finds the matching client entity and passes its AiBehaviour controller to the
 * factory for destruction.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai
{
    public class AiDestroyControllerSystem : ReactiveSystem<ServerEntity>
    {
        private readonly Contexts _contexts;
        private readonly IAiBehaviourFactory _aiBehaviourFactory;
        
        public AiDestroyControllerSystem(Contexts contexts, IAiBehaviourFactory aiBehaviourFactory) : base(contexts.server)
        {
            _contexts = contexts;
            _aiBehaviourFactory = aiBehaviourFactory;
        }

        protected override ICollector<ServerEntity> GetTrigger(IContext<ServerEntity> context)
        {
            return context.CreateCollector(ServerMatcher.AiBrain.Removed());
        }

        protected override bool Filter(ServerEntity entity)
        {
            return entity.hasEntityIdentity;
        }

        protected override void Execute(List<ServerEntity> entities)
        {
            foreach (var serverEntity in entities)
            {
                var entityId = serverEntity.entityIdentity.value;
                var clientEntity = _contexts.client.GetEntityWithEntityIdentity(entityId);
                // Entities with no client counterpart or no stored controller have nothing to
                // destroy.
                if (clientEntity == null || !clientEntity.hasAiBehaviour)
                {
                    continue;
                }
                
                var controller = clientEntity.aiBehaviour.controller;
                _aiBehaviourFactory.DestroyController(controller);
            }
        }
    }
}
