/*
 * Builds the meta context at startup in waves. Root loaders create MetaRoot entities, then every
 * nested-data loader is run on each new root's source object. Any MetaRoot entities created by
 * that pass become the next wave, until a pass adds none. Once loading settles, every root loses
 * its MetaRoot component, and the resource handles the roots held are kept so that
 * ReleaseResources can hand them back to the resource system one at a time.
 */
using System.Collections.Generic;
using Entitas;
using JetBrains.Annotations;
using Services.ResourcesStorageService;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta
{
    public class MetaLoadSystem : IInitializeSystem, IReleaseResourcesSystem
    {
        private readonly Contexts _contexts;

        private readonly IMetaIdProvider _metaIdProvider;
        private readonly IResourceSystem _resourceSystem;

        private readonly IReadOnlyCollection<IMetaLoadRootsSystem> _rootsSystems;
        private readonly IReadOnlyCollection<IMetaLoadNestedDataSystem> _nestedDataSystems;

        /// <summary>
        /// Resource handles taken from roots; they are released only by ReleaseResources.
        /// </summary>
        private readonly List<IResourcesRequestHandle<GameObject>> _holders = new();

        public MetaLoadSystem(Contexts contexts, IMetaIdProvider metaIdProvider, IResourceSystem resourceSystem, IReadOnlyCollection<IMetaLoadRootsSystem> rootsSystems, IReadOnlyCollection<IMetaLoadNestedDataSystem> nestedDataSystems)
        {
            _contexts = contexts;
            _metaIdProvider = metaIdProvider;
            _resourceSystem = resourceSystem;
            _rootsSystems = rootsSystems;
            _nestedDataSystems = nestedDataSystems;
        }

        public void Initialize()
        {
            // Runs before any loader, so the converters are registered while the loaders execute.
            Shared.Serialization.Json.UnityJsonConverters.AddToDefaults();
            
            // Every root seen so far; it stops a root from being processed twice and later drives
            // the cleanup pass.
            HashSet<MetaEntity> addedRoots = new();
            
            foreach (IMetaLoadRootsSystem system in _rootsSystems)
                system.LoadRoots(_contexts, _metaIdProvider);

            HashSet<MetaEntity> newRootsSet = new HashSet<MetaEntity>();
            foreach (MetaEntity root in _contexts.meta.GetEntities(MetaMatcher.MetaRoot))
            {
                if (addedRoots.Contains(root)) continue;
                newRootsSet.Add(root);
                addedRoots.Add(root);
            }
            
            // Example: if the root loaders create roots A and B, and nested loading of A creates
            // root C, the second wave holds only C; a wave that creates nothing ends the loop.
            while (newRootsSet.Count > 0)
            {
                foreach (MetaEntity root in newRootsSet)
                {
                    MetaId metaId = root.metaId.value;
                    GameObject rootSource = root.metaRoot.source;

                    foreach (IMetaLoadNestedDataSystem system in _nestedDataSystems)
                        system.LoadNestedData(_contexts, _metaIdProvider, metaId, root, rootSource);
                }

                newRootsSet.Clear();
                
                foreach (MetaEntity root in _contexts.meta.GetEntities(MetaMatcher.MetaRoot))
                {
                    if (addedRoots.Contains(root)) continue;
                    newRootsSet.Add(root);
                    addedRoots.Add(root);
                }
            }

            // Clears source and holder before removing the component, so the removed component
            // instance no longer references the GameObject or the handle.
            foreach (MetaEntity entity in addedRoots)
            {
                MetaRootComponent rootComponent = entity.metaRoot;

                IResourcesRequestHandle<GameObject> holder = rootComponent.holder;
                if (holder != null)
                    _holders.Add(holder);
                
                rootComponent.source = null;
                rootComponent.holder = null;
                
                entity.RemoveMetaRoot();
            }
        }

        /// <summary>
        /// Lazy iterator: nothing is released until the caller enumerates it, and each yield lets
        /// the caller spread the releases over several steps.
        /// </summary>
        public System.Collections.IEnumerable ReleaseResources()
        {
            foreach (IResourcesRequestHandle<GameObject> holder in _holders)
            {
                _resourceSystem.ReleaseHolder(holder);
                yield return null;
            }
        }
    }
}
