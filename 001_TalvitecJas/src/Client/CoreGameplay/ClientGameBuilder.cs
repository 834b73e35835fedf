/*
 * Collects client ECS systems into buckets and later appends each bucket to a
 * ClientExecutionPipeline, so the phase a system belongs to is chosen apart from when the pipeline
 * is built. All Add calls for a bucket have to happen before its Embed method runs, since each
 * Embed reads its list at that moment. The Embed methods never clear their lists, so embedding a
 * bucket twice passes its systems to the pipeline again. Meta loading is the one bucket that is
 * wrapped: root and nested loaders are handed to a single MetaLoadSystem instead of being added
 * one by one.
 */
using System.Collections.Generic;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;
using Entitas;
using Talvitec.Meta.Engine.Core;
using Talvitec.Jas.Shared.CoreGameplay.Ecs;
using Talvitec.Jas.Shared.Model;
using Systems = Talvitec.Jas.Shared.CoreGameplay.Ecs.ClientExecutionPipeline;

namespace Talvitec.Jas.Client.CoreGameplay
{
    public class ClientGameBuilder
    {
        private readonly List<IExecuteSystem> _initClientAbilitiesSystems = new();
        private readonly List<IExecuteSystem> _executeClientAbilitiesSystems = new();
        /// <summary>
        /// Filled only by AddLoadMetaSystem(IMetaLoadSystem) and given to MetaLoadSystem, not to
        /// the pipeline directly; the same holds for the nested-data list.
        /// </summary>
        private readonly List<IMetaLoadRootsSystem> _metaLoadRootsSystems = new();
        private readonly List<IExecuteSystem> _cleanupSystems = new();
        private readonly List<IMetaLoadNestedDataSystem> _metaLoadNestedDataSystems = new();
        private readonly List<IInitializeSystem> _metaLoadViaInitSystems = new();
        private readonly List<IExecuteSystem> _spawnSystems = new();
        private readonly List<IExecuteSystem> _physicsExternalForcesSystems = new();
        private readonly List<IExecuteSystem> _finishWarUpSystems = new();

        private readonly List<IExecuteSystem> _prepareFrameSystems = new();

        /// <summary>
        /// Routes by the interfaces the system implements. One implementing both
        /// IMetaLoadRootsSystem and IMetaLoadNestedDataSystem lands in both lists, and one
        /// implementing neither is dropped without error.
        /// </summary>
        public void AddLoadMetaSystem(IMetaLoadSystem system)
        {
            if (system is IMetaLoadRootsSystem loadSystem)
                _metaLoadRootsSystems.Add(loadSystem);
            if (system is IMetaLoadNestedDataSystem nestedSystem)
                _metaLoadNestedDataSystems.Add(nestedSystem);
        }

        /// <summary>
        /// Overload for loaders that do their work in Initialize; these join the pipeline as
        /// ordinary systems rather than going through MetaLoadSystem.
        /// </summary>
        public void AddLoadMetaSystem(IInitializeSystem system)
        {
            _metaLoadViaInitSystems.Add(system);
        }

        public void AddInitAbilitySystem<T>(T system) where T : IExecuteSystem
        {
            _initClientAbilitiesSystems.Add(system);
        }

        public void AddExecAbilitySystem<T>(T system) where T : IExecuteSystem
        {
            _executeClientAbilitiesSystems.Add(system);
        }

        public void AddPrepareFrameSystem<T>(T system) where T : IExecuteSystem
        {
            _prepareFrameSystems.Add(system);
        }

        public void AddCleanupSystem<T>(T system) where T : IExecuteSystem
        {
            _cleanupSystems.Add(system);
        }

        public void AddSpawnSystem(IExecuteSystem system)
        {
            _spawnSystems.Add(system);
        }

        public void AddPhysicsExternalForces(IExecuteSystem system)
        {
            _physicsExternalForcesSystems.Add(system);
        }

        public void AddOnFinishWarmUpSystem(IExecuteSystem system)
        {
            _finishWarUpSystems.Add(system);
        }

        public void EmbedLoadMetaSystem(Contexts contexts, IMetaIdProvider metaIdProvider,
            Services.ResourcesStorageService.IResourceSystem resourceSystem, Systems systems)
        {
            // Initialize-based loaders are added ahead of MetaLoadSystem, so within this pipeline
            // they come before it.
            foreach (var metaLoadViaInitializeSystem in _metaLoadViaInitSystems)
                systems.Add(metaLoadViaInitializeSystem);

            var system = new MetaLoadSystem(contexts, metaIdProvider, resourceSystem,
                _metaLoadRootsSystems, _metaLoadNestedDataSystems);
            systems.Add(system);
        }

        public void EmbedInitAbilities(Systems systems)
        {
            foreach (var system in _initClientAbilitiesSystems) systems.Add(system);
        }

        public void EmbedExecAbilities(Systems systems)
        {
            foreach (var system in _executeClientAbilitiesSystems) systems.Add(system);
        }

        public void EmbedCleanup(Systems systems)
        {
            foreach (var system in _cleanupSystems)
                systems.Add(system);
        }

        public void EmbedSpawnSystems(Systems systems)
        {
            foreach (var system in _spawnSystems)
                systems.Add(system);
        }

        /// <summary>
        /// Unlike the foreach-based Embed methods, this one and the two below hand the whole list
        /// to the pipeline's Add overload in one call.
        /// </summary>
        public void EmbedPhysicsExternalForces(Systems systems)
        {
            systems.Add(_physicsExternalForcesSystems);
        }

        public void EmbedOnFinishWarmUpSystems(Systems systems)
        {
            systems.Add(_finishWarUpSystems);
        }

        public void EmbedPrepareFrameSystems(Systems systems)
        {
            systems.Add(_prepareFrameSystems);
        }
    }
}
