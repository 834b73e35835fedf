/*
 * Creates the server entities for dynamic environment objects once, on the first Execute after the
 * meta context holds any entity. Each meta entity with DynamicEnvironment becomes a System-owned
 * server entity. It gets a fresh identity, the meta id, time scale and start flag, an object time
 * of zero, and public replication of its DynamicEnvironment component. Later calls return at once,
 * because _initialized is set after the spawn loop finishes.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment
{
    public class DynamicEnvironmentServerSpawnSystem : ISpawnRootSystem
    {
        private readonly Contexts _contexts;
        private readonly IEntityIdentityFactory _identityFactory;
        private bool _initialized;

        public DynamicEnvironmentServerSpawnSystem(Contexts contexts, IEntityIdentityFactory identityFactory)
        {
            _contexts = contexts;
            _identityFactory = identityFactory;
        }

        public void Execute()
        {
            if (_initialized)
            {
                return;
            }

            // An empty meta context means no meta entities exist yet, so the spawn is tried again
            // on the next Execute.
            if (!IsReadyToSpawn())
            {
                return;
            }
            
            SpawnDynamicEnvironment();
            
            _initialized = true;
        }

        private void SpawnDynamicEnvironment()
        {
            MetaContext meta = _contexts.meta;
            ServerContext server = _contexts.server;
            
            foreach (MetaEntity metaEntity in meta.GetGroup(MetaMatcher.DynamicEnvironment))
            {
                DynamicEnvironmentComponent dynamicComponent = metaEntity.dynamicEnvironment;
                ServerEntity serverEntity = server.CreateEntity();
                serverEntity.AddOwnerId(CcgActorId.System);
                serverEntity.AddEntityIdentity(_identityFactory.Next());
                serverEntity.AddDynamicEnvironment(dynamicComponent.id, dynamicComponent.timeScale, dynamicComponent.activeOnStart);
                // DynamicEnvironmentServerUpdateSystem only advances entities that carry the
                // Active flag. Objects inactive at start therefore keep time 0 until the flag is
                // set.
                serverEntity.isActive = dynamicComponent.activeOnStart;
                serverEntity.AddDynamicEnvironmentObjectTime(0);
                serverEntity.AddReplication<DynamicEnvironmentComponent>(ReplicationKind.Public);
            }
        }

        private bool IsReadyToSpawn()
        {
            return _contexts.meta.count > 0;
        }
    }
}
