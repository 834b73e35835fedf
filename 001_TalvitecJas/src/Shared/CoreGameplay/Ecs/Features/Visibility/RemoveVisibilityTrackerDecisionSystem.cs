/*
 * Reactive server-context system that removes the client-side visibility tracker from characters
 * that die. It collects server entities that gain both Dead and Character. It keeps those that are
 * still dead and have an identity, and finds the matching client entity through that shared entity
 * identity.
 */
using System.Collections.Generic;
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility
{
    public class RemoveVisibilityTrackerDecisionSystem : ReactiveSystem<ServerEntity>
    {
        private readonly Contexts _contexts;

        public RemoveVisibilityTrackerDecisionSystem(Contexts contexts) : base(contexts.server)
        {
            _contexts = contexts;
        }

        protected override ICollector<ServerEntity> GetTrigger(IContext<ServerEntity> context) =>
            context.CreateCollector(ServerMatcher.AllOf(
                    ServerMatcher.Dead,
                    ServerMatcher.Character));

        /// <summary>
        /// Dead is checked again because it may be removed before Execute runs. Without an
        /// identity, an entity cannot be matched on the client.
        /// </summary>
        protected override bool Filter(ServerEntity entity) => entity.hasEntityIdentity && entity.hasDead;

        protected override void Execute(List<ServerEntity> entities)
        {
            foreach (var entity in entities)
            {
                var id = entity.entityIdentity.value;
                var clientEntity = _contexts.client.GetEntityWithEntityIdentity(id);
                // A missing client entity, or one without a tracker, is skipped. Once the tracker
                // is removed, ProcessVisibilityCheckSystem drops that entity's pending checks
                // without results.
                if (clientEntity == null || !clientEntity.hasVisibilityTracker)
                {
                    continue;
                }

                clientEntity.RemoveVisibilityTracker();
            }
        }
    }
}
