/*
 * Reacts to HitVfxFromServer being added on server entities and asks the client to play that
 * effect on the parent unit. The unit is looked up by id in the client context. If it has a
 * position and a view, a VfxRequest is created at the unit's position, pointing up and attached to
 * the view's GameObject.
 */
using System.Collections.Generic;
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Hits
{
    public class HitServerVisualizeSystem : ReactiveSystem<ServerEntity>
    {
        private readonly Contexts _contexts;

        public HitServerVisualizeSystem(Contexts contexts) : base(contexts.server)
        {
            _contexts = contexts;
        }

        protected override ICollector<ServerEntity> GetTrigger(IContext<ServerEntity> context)
        {
            return context.CreateCollector(ServerMatcher.HitVfxFromServer);
        }

        protected override bool Filter(ServerEntity entity)
        {
            return entity.hasHitVfxFromServer && entity.hasParent;
        }

        protected override void Execute(List<ServerEntity> entities)
        {
            var clientContext = _contexts.client;

            foreach (var entity in entities)
            {
                var vfxToSpawn = entity.hitVfxFromServer.name;
                // Filter skips entities without Parent. Its value is the unit id looked up in the client
                // context.
                var unitId = entity.parent.Value;

                var unitEntity = clientContext.GetEntityWithEntityIdentity(unitId);
                if (unitEntity != null 
                    && unitEntity.hasPosition 
                    && unitEntity.hasView
                ) {
                    // Despite its name, hitNormal holds the unit's position and fills the position
                    // argument. The direction argument is fixed to up.
                    var hitNormal = unitEntity.position.value;
                    // The view controller must be a MonoBehaviour so its GameObject can be
                    // attached to the request.
                    var view = (UnityEngine.MonoBehaviour) unitEntity.view.Controller;
                    clientContext.CreateEntity().AddVfxRequest(
                        vfxToSpawn,
                        hitNormal,
                        UnityEngine.Vector3.up,
                        view.gameObject
                    );
                }
            }
        }
    }
}
