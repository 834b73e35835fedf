// Stand-in for Entitas.Systems: an ordered list of systems, itself a system. Each phase (initialize,
// execute, cleanup, tear down) runs the systems of that kind in the order they were added; a nested
// Systems (a Feature) runs its own in place.
using System.Collections.Generic;

namespace Entitas
{
    public class Systems : IInitializeSystem, IExecuteSystem, ICleanupSystem, ITearDownSystem
    {
        protected readonly List<IInitializeSystem> _initializeSystems;
        protected readonly List<IExecuteSystem> _executeSystems;
        protected readonly List<ICleanupSystem> _cleanupSystems;
        protected readonly List<ITearDownSystem> _tearDownSystems;

        public Systems()
        {
            _initializeSystems = new List<IInitializeSystem>();
            _executeSystems = new List<IExecuteSystem>();
            _cleanupSystems = new List<ICleanupSystem>();
            _tearDownSystems = new List<ITearDownSystem>();
        }

        /// <summary>
        /// Files the system under every phase it takes part in; returns this Systems for chaining.
        /// </summary>
        public virtual Systems Add(ISystem system)
        {
            if (system is IInitializeSystem initializeSystem)
            {
                _initializeSystems.Add(initializeSystem);
            }

            if (system is IExecuteSystem executeSystem)
            {
                _executeSystems.Add(executeSystem);
            }

            if (system is ICleanupSystem cleanupSystem)
            {
                _cleanupSystems.Add(cleanupSystem);
            }

            if (system is ITearDownSystem tearDownSystem)
            {
                _tearDownSystems.Add(tearDownSystem);
            }

            return this;
        }

        public virtual void Initialize()
        {
            for (int i = 0; i < _initializeSystems.Count; i++)
            {
                _initializeSystems[i].Initialize();
            }
        }

        public virtual void Execute()
        {
            for (int i = 0; i < _executeSystems.Count; i++)
            {
                _executeSystems[i].Execute();
            }
        }

        public virtual void Cleanup()
        {
            for (int i = 0; i < _cleanupSystems.Count; i++)
            {
                _cleanupSystems[i].Cleanup();
            }
        }

        public virtual void TearDown()
        {
            for (int i = 0; i < _tearDownSystems.Count; i++)
            {
                _tearDownSystems[i].TearDown();
            }
        }

        /// <summary>
        /// Switches off every reactive system, here and in nested Systems, so their collectors release
        /// what they hold (needed before a context destroys all its entities).
        /// </summary>
        public void DeactivateReactiveSystems()
        {
            for (int i = 0; i < _executeSystems.Count; i++)
            {
                var system = _executeSystems[i];
                if (system is IReactiveSystem reactiveSystem)
                {
                    reactiveSystem.Deactivate();
                }

                if (system is Systems nestedSystems)
                {
                    nestedSystems.DeactivateReactiveSystems();
                }
            }
        }
    }
}
