/*
 * Reacts to DynamicEnvironment being added on server entities, skipping any whose identity already
 * has a client entity. For each one, the meta entity indexed by the same id must have a MetaRoot
 * whose root object carries a DynamicEnvironmentObject; otherwise an error is logged and nothing
 * is created. The client entity copies the replication id, owner, identity, environment settings
 * and elapsed time, and keeps a link to the scene component. It then gets its view through
 * IViewService, which is handed the existing scene object.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.Logging;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment
{
    /// <summary>
    /// Mirrors each replicated dynamic environment object into the client context and links it to
    /// its scene object, found through the meta entity loaded with the same id.
    /// </summary>
    public class DynamicEnvironmentClientSpawnSystem : ReactiveSystem<ServerEntity>
    {
        private static readonly ILog Log = LogManager.CreateLog<DynamicEnvironmentClientSpawnSystem>();

        private readonly Contexts _contexts;
        private readonly IViewService _viewService;

        public DynamicEnvironmentClientSpawnSystem(Contexts contexts, IViewService viewService) : base(contexts.server)
        {
            _contexts = contexts;
            _viewService = viewService;
        }

        protected override ICollector<ServerEntity> GetTrigger(IContext<ServerEntity> context)
        {
            return context.CreateCollector(ServerMatcher.DynamicEnvironment.Added());
        }

        protected override bool Filter(ServerEntity entity)
        {
            return entity.hasDynamicEnvironment
                   && entity.hasEntityIdentity
                   && _contexts.client.GetEntityWithEntityIdentity(entity.entityIdentity.value) == null;
        }

        protected override void Execute(List<ServerEntity> entities)
        {
            foreach (var entity in entities)
            {
                Spawn(entity);
            }
        }

        private void Spawn(ServerEntity entity)
        {
            string id = entity.dynamicEnvironment.id;
            // This is a single-entity index lookup, unlike the animatable case; GetComponent below
            // looks only on the root object, not in its children.
            MetaEntity metaEntity = _contexts.meta.GetEntityWithDynamicEnvironment(id);
            DynamicEnvironmentObject dynamicObject = metaEntity != null && metaEntity.hasMetaRoot
                ? metaEntity.metaRoot.source.GetComponent<DynamicEnvironmentObject>()
                : null;
            if (dynamicObject == null)
            {
                Log.Error($"Dynamic environment object not found in scene (id={id})");
                return;
            }

            ClientEntity clientEntity = _contexts.client.CreateEntity();
            // The replication id is copied only when present.
            if (entity.hasReplicationId)
            {
                clientEntity.AddReplicationId(entity.replicationId.Value);
            }
            // The owner is read without a check, so the server entity must already have OwnerId.
            clientEntity.AddOwnerId(entity.ownerId.Value);
            clientEntity.AddEntityIdentity(entity.entityIdentity.value);
            clientEntity.AddDynamicEnvironment(id, entity.dynamicEnvironment.timeScale, entity.dynamicEnvironment.activeOnStart);
            // A server entity without DynamicEnvironmentObjectTime starts the client at time 0.
            clientEntity.AddDynamicEnvironmentObjectTime(
                entity.hasDynamicEnvironmentObjectTime ? entity.dynamicEnvironmentObjectTime.time : 0);
            clientEntity.AddDynamicEnvironmentViewLink(dynamicObject);
            // The scene object found above becomes the view's game object, and this call comes
            // after all the components have been added.
            _viewService.CreateView(_contexts, clientEntity, dynamicObject.gameObject);
        }
    }
}
