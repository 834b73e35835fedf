/*
 * When an entity dies, destroys every Puskar ability entity parented to it. It also removes the
 * speed factor each such ability had applied to the dead entity itself.
 */
using System.Collections.Generic;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.Utils;
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Puskar
{
    public class ServerPuskarRemoveAbilityOnParentDeathSystem : ReactiveSystem<ServerEntity>
    {
        private readonly Contexts _contexts;
        private readonly List<ServerEntity> _iter = new List<ServerEntity>();

        public ServerPuskarRemoveAbilityOnParentDeathSystem(Contexts contexts) :
            base(contexts.server)
        {
            _contexts = contexts;
        }

        protected override ICollector<ServerEntity> GetTrigger(IContext<ServerEntity> context)
        {
            // Fires when Dead is added to a server entity.
            return context.CreateCollector(ServerMatcher.Dead);
        }

        protected override bool Filter(ServerEntity entity)
        {
            // Dead is rechecked because it may be gone again by Execute, and an entity without an
            // identity cannot be looked up as a parent.
            return entity.hasDead && entity.hasEntityIdentity;
        }

        protected override void Execute(List<ServerEntity> entities)
        {
            var server = _contexts.server;

            foreach (var deadEntity in entities)
            {
                var entityId = deadEntity.entityIdentity.value;

                // Children are walked through the reusable _iter list, since the loop destroys
                // entities that the parent index returns.
                var parentComponents = server.GetEntitiesWithParent(entityId)
                    .IterateOver(_iter, true);

                foreach (var parentComponent in parentComponents)
                {
                    if (!parentComponent.hasPuskarAbility)
                    {
                        continue;
                    }

                    var parentComponentId = parentComponent.entityIdentity.value;
                    // Drops the factor that targets the dead entity and has this ability as its
                    // parent, before the ability itself is destroyed.
                    PhysicsMoveSpeedFactorComponentHelper
                        .RemoveSpeedFactor(server, entityId, parentComponentId);
                    parentComponent.Destroy();
                }
            }
        }
    }
}
