/*
 * Template for server systems that turn meta entities into server objects once. Execute waits
 * until the meta context holds any entity. It then calls CreateServerObject for every meta entity
 * matching the subclass's Matcher and marks the work done, so later calls return at once.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment
{
    public abstract class MetaObjectServerSpawnSystemBase : ISpawnRootSystem
    {
        protected readonly Contexts Contexts;
        protected readonly IEntityIdentityFactory IdentityFactory;
        
        private bool _isSpawnProcessed;

        /// <summary>
        /// Subclasses choose here which meta entities become server objects.
        /// </summary>
        protected abstract IMatcher<MetaEntity> Matcher { get; }

        protected MetaObjectServerSpawnSystemBase(Contexts contexts, IEntityIdentityFactory identityFactory)
        {
            Contexts = contexts;
            IdentityFactory = identityFactory;
        }

        public void Execute()
        {
            if (_isSpawnProcessed)
            {
                return;
            }

            if (!IsReadyToSpawn())
            {
                return;
            }
            
            Spawn();

            // The flag is set only after every object has been created. If CreateServerObject
            // throws, the next Execute runs the whole spawn again, including objects already
            // created.
            _isSpawnProcessed = true;
        }

        private void Spawn()
        {
            IGroup<MetaEntity> group = Contexts.meta.GetGroup(Matcher);
            foreach (MetaEntity metaEntity in group)
            {
                CreateServerObject(metaEntity);
            }
        }

        private bool IsReadyToSpawn()
        {
            return Contexts.meta.count > 0;
        }

        protected abstract void CreateServerObject(MetaEntity metaEntity);
    }
}
