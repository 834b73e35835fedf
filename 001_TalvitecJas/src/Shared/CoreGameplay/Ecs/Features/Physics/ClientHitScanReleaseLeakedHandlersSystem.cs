/*
 * Releases hit scan handles that client entities still hold when those entities are destroyed, so
 * the batches the handles point into can still be recycled. Initialize subscribes a static
 * callback to the client context's OnEntityWillBeDestroyed event and TearDown removes it, so the
 * two calls must be paired. The callback checks the ScheduledHitScan and VisibilityCheck
 * components, releases any handle not yet released, and then removes the component.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics
{
    public class ClientHitScanReleaseLeakedHandlersSystem : IInitializeSystem, ITearDownSystem
    {
        private readonly Contexts _contexts;

        public ClientHitScanReleaseLeakedHandlersSystem(Contexts contexts)
        {
            _contexts = contexts;
        }

        public void Initialize()
        {
            _contexts.client.OnEntityWillBeDestroyed += RemoveScheduledHitScanHandler;
        }

        public void TearDown()
        {
            _contexts.client.OnEntityWillBeDestroyed -= RemoveScheduledHitScanHandler;
        }

        private static void RemoveScheduledHitScanHandler(IContext context, IEntity entity)
        {
            // A batch goes back to its pool only after every index in it has been released, so a
            // handle dropped along with its entity would keep the whole batch alive.
            if (entity.HasComponent(ClientComponentsLookup.ScheduledHitScan))
            {
                ReleaseScheduledHitScan(entity);
            }

            if (entity.HasComponent(ClientComponentsLookup.VisibilityCheck))
            {
                ReleaseVisibilityCheck(entity);
            }
        }

        private static void ReleaseScheduledHitScan(IEntity entity)
        {
            var component = (ScheduledHitScanComponent) entity.GetComponent(ClientComponentsLookup.ScheduledHitScan);
            if (!component.handle.IsReleased)
            {
                component.handle.Release();
            }
            entity.RemoveComponent(ClientComponentsLookup.ScheduledHitScan);
        }

        private static void ReleaseVisibilityCheck(IEntity entity)
        {
            var component = (VisibilityCheckComponent) entity.GetComponent(ClientComponentsLookup.VisibilityCheck);
            for (var i=0; i<component.checks.count;i++)
            {
                ref var check = ref component.checks.Get(i);
                ref var handle = ref check.handler;
                if (!handle.IsReleased)
                {
                    handle.Release();
                    check.pivot = null;
                }
            }
            entity.RemoveComponent(ClientComponentsLookup.VisibilityCheck);
        }
    }
}
