/*
 * Spawns server entities in waves. A handler on the server context records every entity created,
 * at any time, until TearDown unsubscribes it. Execute first runs the root spawners, then treats
 * everything recorded so far as the first wave. Each entity with a MetaRef is enriched from its
 * meta entity and given children, and the entities those steps create form the next wave, until a
 * wave creates none. Entities without a MetaRef are skipped.
 */
using System.Collections.Generic;
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta
{
    public class SpawnSystem : IExecuteSystem, ITearDownSystem
    {
        private readonly Contexts _contexts;
        private readonly IReadOnlyCollection<ISpawnRootSystem> _spawnRoots;
        private readonly IReadOnlyCollection<ISpawnChildrenSystem> _spawnChildrenSystems;
        private readonly IReadOnlyCollection<ISpawnEnrichSystem> _enrichSpawnedEntitySystems;
        
        private readonly List<ServerEntity> _newEntities = new();
        private readonly List<ServerEntity> _newRoots = new();

        public SpawnSystem(Contexts contexts, IReadOnlyCollection<ISpawnRootSystem> spawnRoots, IReadOnlyCollection<ISpawnChildrenSystem> spawnChildrenSystems, IReadOnlyCollection<ISpawnEnrichSystem> enrichSpawnedEntitySystems)
        {
            _contexts = contexts;
            _spawnRoots = spawnRoots;
            _spawnChildrenSystems = spawnChildrenSystems;
            _enrichSpawnedEntitySystems = enrichSpawnedEntitySystems;

            // Subscribed for the system's lifetime, so entities created between Execute calls are
            // also picked up by the next Execute.
            _contexts.server.OnEntityCreated += OnEntityCreated;
        }

        public void TearDown()
        {
            _contexts.server.OnEntityCreated -= OnEntityCreated;
        }

        private void OnEntityCreated(IContext context, IEntity entity)
        {
            _newEntities.Add((ServerEntity)entity);
        }

        public void Execute()
        {
            foreach (ISpawnRootSystem system in _spawnRoots)
                system.Execute();
            
            // Copying into a separate list lets the handler append to _newEntities while the
            // current wave is iterated.
            _newRoots.Clear();
            _newRoots.AddRange(_newEntities);
            _newEntities.Clear();

            while (_newRoots.Count > 0)
            {
                foreach (ServerEntity root in _newRoots)
                {
                    if (root.hasMetaRef)
                    {
                        MetaId metaId = root.metaRef.value;
                        MetaEntity metaEntity = _contexts.meta.GetEntityWithMetaId(metaId);
                    
                        // Enrichment runs before children are spawned, and the meta entity comes
                        // from the MetaId index.
                        foreach (ISpawnEnrichSystem system in _enrichSpawnedEntitySystems)
                            system.EnrichEntity(_contexts, metaEntity, root);
                    
                        foreach (ISpawnChildrenSystem system in _spawnChildrenSystems)
                            system.Execute(root);
                    }
                }

                _newRoots.Clear();
                _newRoots.AddRange(_newEntities);
                _newEntities.Clear();
            }
        }
    }
}
