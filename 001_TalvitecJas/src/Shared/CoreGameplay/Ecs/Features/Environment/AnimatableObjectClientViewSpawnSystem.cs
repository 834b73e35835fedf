/*
 * Reacts to AnimatableObject being added on server entities and builds their client-side
 * counterparts. The meta context's index by id locates the scene root, and the animator view is
 * taken from it. A client entity is then created with the same identity, the id and that view.
 * Filter drops entities whose identity already has a client entity, so a second add event for the
 * same identity creates no duplicate.
 */
using System.Collections.Generic;
using System.Linq;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Animation;
using Talvitec.Jas.Shared.Hierarchy;
using Talvitec.Jas.Shared.Logging;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment
{
    /// <summary>
    /// Gives each replicated animatable object a client entity holding the animator view of its
    /// scene object, so ClientAnimatorViewSystem plays the states the server sets. The scene object
    /// is found through the meta entity loaded with the same id.
    /// </summary>
    public class AnimatableObjectClientViewSpawnSystem : ReactiveSystem<ServerEntity>
    {
        private static readonly ILog Log = LogManager.CreateLog<AnimatableObjectClientViewSpawnSystem>();

        private readonly Contexts _contexts;

        public AnimatableObjectClientViewSpawnSystem(Contexts contexts, HierarchyLocator sceneHierarchyLocator)
            : base(contexts.server)
        {
            _contexts = contexts;
        }

        protected override ICollector<ServerEntity> GetTrigger(IContext<ServerEntity> context)
        {
            return context.CreateCollector(ServerMatcher.AnimatableObject.Added());
        }

        protected override bool Filter(ServerEntity entity)
        {
            return entity.hasAnimatableObject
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
            string id = entity.animatableObject.id;
            // Several meta entities may share the id; the first one with a MetaRoot is used, and
            // when there is none the null passes through the null-conditional below to the error
            // branch.
            MetaEntity metaEntity = _contexts.meta.GetEntitiesWithAnimatableObject(id).FirstOrDefault(it => it.hasMetaRoot);
            // Passing true includes inactive children, so a view on a disabled object is still
            // found.
            IAnimatorStateView view = metaEntity?.metaRoot.source.GetComponentInChildren<IAnimatorStateView>(true);
            if (view == null)
            {
                // The entity is skipped, and it comes back only if AnimatableObject is added to it
                // again.
                Log.Error($"Animatable object view not found in scene (id={id})");
                return;
            }

            ClientEntity clientEntity = _contexts.client.CreateEntity();
            clientEntity.AddEntityIdentity(entity.entityIdentity.value);
            clientEntity.AddAnimatableObject(id);
            clientEntity.AddAnimatorStateView(view, 0u);
        }
    }
}
