/*
 * Collects server entities that gain the AiAssignBehaviour component and adds the ones passing the
 * filter to a shared set of AI entities waiting for a controller.
 */
using System.Collections.Generic;
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai
{
    public class AiEnqueueControllerSystem : ReactiveSystem<ServerEntity>
    {
        private readonly Contexts _contexts;
        private readonly HashSet<ServerEntity> _assignAiQueue;

        public AiEnqueueControllerSystem(Contexts contexts, HashSet<ServerEntity> assignAiQueue) : base(contexts.server)
        {
            _contexts = contexts;
            _assignAiQueue = assignAiQueue;
        }

        protected override ICollector<ServerEntity> GetTrigger(IContext<ServerEntity> context)
        {
            return context.CreateCollector(ServerMatcher.AiAssignBehaviour);
        }

        protected override bool Filter(ServerEntity entity)
        {
            // Components are checked again because the entity may have changed between collection
            // and execution.
            if (!entity.hasAiAssignBehaviour || !entity.hasEntityIdentity)
            {
                return false;
            }

            // ownerId is read without a presence check. Entities whose owner actor already has a
            // client entity with a Scenario are filtered out.
            CcgActorId ownerActor = entity.ownerId.Value;
            ClientEntity ownerEntity = _contexts.client.GetEntityWithScenario(ownerActor);
            return ownerEntity == null;
        }

        protected override void Execute(List<ServerEntity> entities)
        {
            foreach (ServerEntity entity in entities)
            {
                // Because the queue is a set, an entity collected again is not added twice.
                _assignAiQueue.Add(entity);
            }
        }
    }
}
