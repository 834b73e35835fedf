/*
 * Collects game systems by category and later appends each category to a ServerExecutionPipeline.
 * The registration methods only add to the matching list. The Embed methods copy a list's systems
 * into the pipeline in registration order, except that the three spawn lists are wrapped in a
 * single SpawnSystem. The order in which a caller invokes the Embed methods sets the order in
 * which categories are added to the pipeline.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Events;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;

namespace Talvitec.Jas.Shared.CoreGameplay.Rooms.GameModes
{
    public class ServerGamePipeline
    {
        private readonly Contexts _contexts;

        private readonly List<ISpawnRootSystem> _spawnRootSystems = new List<ISpawnRootSystem>();
        private readonly List<ISpawnChildrenSystem> _spawnChildrenSystems = new List<ISpawnChildrenSystem>();
        private readonly List<ISpawnEnrichSystem> _spawnEnrichSystems = new List<ISpawnEnrichSystem>();

        private readonly List<IExecuteSystem> _initPartOfSystems = new List<IExecuteSystem>();
        private readonly List<IExecuteSystem> _serviceAbilitySystems = new List<IExecuteSystem>();
        private readonly List<IExecuteSystem> _serviceZoneSystems = new List<IExecuteSystem>();

        private readonly List<IExecuteSystem> _cleanupOnDeadSystems = new List<IExecuteSystem>();
        private readonly List<IExecuteSystem> _dealDamageSystems = new List<IExecuteSystem>();
        private readonly List<IExecuteSystem> _onDamageSystems = new List<IExecuteSystem>();
        private readonly List<IExecuteSystem> _onDeadSystems = new List<IExecuteSystem>();

        private readonly List<IExecuteSystem> _cleanupSystems = new List<IExecuteSystem>();

        private readonly List<IEventSystem> _eventsSystems = new List<IEventSystem>();

        private readonly List<IExecuteSystem> _executeSystems = new List<IExecuteSystem>();

        /// <summary>
        /// The contexts are kept only to build the SpawnSystem in EmbedSpawnSystems.
        /// </summary>
        public ServerGamePipeline(Contexts contexts)
        {
            _contexts = contexts;
        }

        #region System Adding 

        public void EmbedSpawnSystems(ServerExecutionPipeline systems)
        {
            // SpawnSystem receives the three list objects themselves, together with the contexts.
            var spawnSystem = new SpawnSystem(_contexts, _spawnRootSystems, _spawnChildrenSystems, _spawnEnrichSystems);
            
            // Each call creates a new SpawnSystem, so embedding twice adds two of them.
            systems.Add(spawnSystem);
        }
        
        /// <summary>
        /// Nothing is deduplicated: calling any Embed method twice adds the same system instances
        /// again.
        /// </summary>
        public void EmbedInitPartOfSystems(ServerExecutionPipeline systems)
        {
            foreach (var system in _initPartOfSystems)
            {
                systems.Add(system);
            }
        }
        
        public void EmbedServiceAbilitySystems(ServerExecutionPipeline systems)
        {
            foreach (var system in _serviceAbilitySystems)
            {
                systems.Add(system);
            }
        }
        
        public void EmbedServiceZoneSystems(ServerExecutionPipeline systems)
        {
            foreach (var system in _serviceZoneSystems)
            {
                systems.Add(system);
            }
        }

        /// <summary>
        /// Deal-damage, on-damage and on-dead systems sit in separate lists and reach the pipeline
        /// only when their own Embed method is called.
        /// </summary>
        public void EmbedDealDamageSystems(ServerExecutionPipeline systems)
        {
            Embed(systems, _dealDamageSystems);
        }
        
        public void EmbedOnDamageSystems(ServerExecutionPipeline systems)
        {
            Embed(systems, _onDamageSystems);
        }

        public void EmbedOnDeadSystems(ServerExecutionPipeline systems)
        {
            Embed(systems, _onDeadSystems);
        }
        
        public void EmbedCleanupOnDeadSystems(ServerExecutionPipeline systems)
        {
            foreach (var system in _cleanupOnDeadSystems)
            {
                systems.Add(system);
            }
        }

        public void EmbedCleanupSystems(ServerExecutionPipeline systems)
        {
            Embed(systems, _cleanupSystems);
        }

        /// <summary>
        /// Event handlers are IEventSystem rather than IExecuteSystem, so they cannot go through
        /// Embed.
        /// </summary>
        public void EmbedEventsSystems(ServerExecutionPipeline systems)
        {
            foreach (var system in _eventsSystems)
            {
                systems.Add(system);
            }
        }
        
        public void EmbedExecuteSystems(ServerExecutionPipeline systems)
        {
            Embed(systems, _executeSystems);
        }

        /// <summary>
        /// Shared loop for the IExecuteSystem lists; the categories that use inline loops behave
        /// the same way.
        /// </summary>
        private static void Embed(ServerExecutionPipeline systems, List<IExecuteSystem> systemsToEmbed)
        {
            foreach (var system in systemsToEmbed)
            {
                systems.Add(system);
            }
        }

        #endregion

        #region System Registration

        /// <summary>
        /// The three AddSpawnSystem overloads choose the list by the argument's static type. A
        /// system that implements more than one spawn interface needs a cast to pick an overload,
        /// or the call is ambiguous.
        /// </summary>
        public void AddSpawnSystem(ISpawnRootSystem system)
        {
            _spawnRootSystems.Add(system);
        }
        
        public void AddSpawnSystem(ISpawnChildrenSystem system)
        {
            _spawnChildrenSystems.Add(system);
        }
        
        public void AddSpawnSystem(ISpawnEnrichSystem system)
        {
            _spawnEnrichSystems.Add(system);
        }

        /// <summary>
        /// Registering adds to the list without any check, so a system added twice is embedded
        /// twice.
        /// </summary>
        public void AddInitPartOfSystem(IExecuteSystem system)
        {
            _initPartOfSystems.Add(system);
        }

        public void AddServiceAbilitySystem(IExecuteSystem system)
        {
            _serviceAbilitySystems.Add(system);
        }
        
        public void AddServiceZoneSystem(IExecuteSystem system)
        {
            _serviceZoneSystems.Add(system);
        }

        public void AddCleanupOnDeadSystem(IExecuteSystem system)
        {
            _cleanupOnDeadSystems.Add(system);
        }

        public void AddDealDamageSystem(IExecuteSystem system)
        {
            _dealDamageSystems.Add(system);
        }

        public void AddOnDamageSystem(IExecuteSystem system)
        {
            _onDamageSystems.Add(system);
        }

        public void AddOnDeadSystem(IExecuteSystem system)
        {
            _onDeadSystems.Add(system);
        }

        public void AddCleanupSystem(IExecuteSystem system)
        {
            _cleanupSystems.Add(system);
        }

        /// <summary>
        /// Handlers registered here are embedded only by EmbedEventsSystems.
        /// </summary>
        public void AddEventsHandler(IEventSystem system)
        {
            _eventsSystems.Add(system);
        }

        /// <summary>
        /// Systems registered here are embedded only by EmbedExecuteSystems.
        /// </summary>
        public void AddExecuteSystem(IExecuteSystem system)
        {
            _executeSystems.Add(system);
        }

        #endregion
    }
}
