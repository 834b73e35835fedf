/*
 * Runs Entitas systems for one client game in phases and wraps each system call with
 * instrumentation modules. Add sorts each system into per-phase lists, each entry labelled with a
 * Symbol of the system's type name. Event systems go to a shared EventsProcessingSystems instead.
 * Initialize, Execute (execute systems, then cleanup systems), MatchComplete and TearDown each
 * walk their list in order. Every module opens a step before each system call, each step is
 * finished with a success flag afterwards, and queued events are processed after every system. A
 * system's exception is logged and later systems still run; TearDown also deactivates reactive
 * systems, empties the lists and disposes event processing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Events;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;
using Talvitec.Jas.Shared.Interfaces;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.Model;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs
{
    public class ClientExecutionPipeline
    {
        private static readonly ILog Log = LogManager.CreateLog<ServerExecutionPipeline>();

        /// <summary>
        /// Never null after construction but may be empty, in which case the frame and step hooks
        /// do nothing.
        /// </summary>
        private readonly IExecutionPipelineModule[] _modules;
        private readonly GameId _gameId;

        /// <summary>
        /// Not readonly because TearDown disposes it and sets it to null.
        /// </summary>
        private EventsProcessingSystems _eventsProcessing;
        /// <summary>
        /// Registrations per phase, kept in insertion order; the Symbol is the label handed to
        /// modules and written in error logs.
        /// </summary>
        private readonly List<(Symbol, Entitas.IInitializeSystem)> _initializeSystems = new List<(Symbol, Entitas.IInitializeSystem)>();
        private readonly List<(Symbol, Entitas.IExecuteSystem)> _executeSystems = new List<(Symbol, Entitas.IExecuteSystem)>();
        private readonly List<(Symbol, Entitas.ICleanupSystem)> _cleanupSystems = new List<(Symbol, Entitas.ICleanupSystem)>();
        private readonly List<(Symbol, Entitas.ITearDownSystem)> _tearDownSystems = new List<(Symbol, Entitas.ITearDownSystem)>();
        private readonly List<(Symbol, IMatchCompleteSystem)> _matchCompleteSystems = new List<(Symbol, IMatchCompleteSystem)>();
        private readonly List<(Symbol, IReleaseResourcesSystem)> _releaseResourcesSystems = new List<(Symbol, IReleaseResourcesSystem)>();

        /// <summary>
        /// Steps opened for the system currently running, shared by all phases; it is cleared
        /// before each system and after its steps finish, so a phase run from inside another would
        /// discard the outer system's steps.
        /// </summary>
        private readonly List<IExecutionPipelineModuleStep> _moduleSteps = new List<IExecutionPipelineModuleStep>();

        public ClientExecutionPipeline(GameId gameId, Contexts contexts, IEnumerable<IExecutionPipelineModule> modules)
        {
            _gameId = gameId;
            _eventsProcessing = new EventsProcessingSystems(contexts);
            // A null module sequence becomes an empty array, and ToArray copies the sequence once,
            // so later changes to the caller's collection are not seen.
            _modules = modules?.ToArray() ?? Enumerable.Empty<IExecutionPipelineModule>().ToArray();
        }

        public void Add(IEnumerable<Entitas.ISystem> systems)
        {
            foreach (var system in systems)
            {
                Add(system);
            }
        }

        /// <summary>
        /// The checks are independent ifs, not else-ifs, so a system implementing several
        /// interfaces is registered in every matching phase; for example, one that is both
        /// IExecuteSystem and ICleanupSystem runs twice per frame. Adding the same system twice
        /// registers it twice.
        /// </summary>
        public void Add(Entitas.ISystem system)
        {
            if (system is Entitas.IInitializeSystem _i)
                Add(_i);
            if (system is Entitas.IExecuteSystem _e)
                Add(_e);
            if (system is Entitas.ICleanupSystem _c)
                Add(_c);
            if (system is Entitas.ITearDownSystem _t)
                Add(_t);
            if (system is IEventSystem _events)
                Add(_events);
            if (system is IMatchCompleteSystem _matchComplete)
                Add(_matchComplete);
            if (system is IReleaseResourcesSystem _releaseResources)
                Add(_releaseResources);
        }

        private void Add(Entitas.IInitializeSystem system)
        {
            _initializeSystems.Add((Symbol.ValueOf(system.GetType().Name), system));
        }

        private void Add(Entitas.IExecuteSystem system)
        {
            var systemType = system.GetType();
            var name = Symbol.ValueOf(systemType.Name);
            _executeSystems.Add((name, system));
        }

        private void Add(Entitas.ICleanupSystem system)
        {
            // The suffix tells a type's cleanup step apart from its execute step, which is
            // labelled with the plain type name.
            _cleanupSystems.Add((Symbol.ValueOf(system.GetType().Name + "_cleanup"), system));
        }

        private void Add(Entitas.ITearDownSystem system)
        {
            _tearDownSystems.Add((Symbol.ValueOf(system.GetType().Name), system));
        }

        private void Add(IEventSystem system)
        {
            _eventsProcessing.Add(system);
        }

        private void Add(IMatchCompleteSystem system)
        {
            _matchCompleteSystems.Add((Symbol.ValueOf(system.GetType().Name), system));
        }

        private void Add(IReleaseResourcesSystem system)
        {
            _releaseResourcesSystems.Add((Symbol.ValueOf(system.GetType().Name), system));
        }

        /// <summary>
        /// Module steps are opened inside the try, so if a module's Start throws, the failure is
        /// logged against this system, its Initialize is skipped, and the steps opened so far are
        /// finished with false.
        /// </summary>
        public void Initialize()
        {
            _moduleSteps.Clear();

            foreach (var (name, system) in _initializeSystems)
            {
                var success = true;

                try
                {
                    foreach (var module in _modules)
                    {
                        _moduleSteps.Add(module.Start(name, system));
                    }

                    system.Initialize();
                }
                catch (Exception e)
                {
                    Log.Error(e, $"An error occured on Initialize game system: '{name}'");
                    success = false;
                }
                finally
                {
                    foreach (var moduleStep in _moduleSteps)
                    {
                        moduleStep.Finish(success);
                    }
                    _moduleSteps.Clear();
                }

                // Events raised by this system are processed before the next system runs, even
                // when the system threw.
                _eventsProcessing.Execute();
            }
        }

        /// <summary>
        /// Lazy iterator: nothing runs until the caller enumerates it. It yields null once for each
        /// item a system's ReleaseResources yields, system by system in registration order, and
        /// exceptions are not caught here.
        /// </summary>
        public IEnumerable ReleaseResources()
        {
            foreach (var (name, system) in _releaseResourcesSystems)
            {
                foreach (var _ in system.ReleaseResources())
                {
                    yield return null;
                }
            }
        }

        /// <summary>
        /// Uses the same step and error handling as Initialize, passing the same result to each
        /// match-complete system in turn; the log line includes the game id.
        /// </summary>
        public void MatchComplete(EndGameResult endGameResult)
        {
            _moduleSteps.Clear();

            foreach (var (name, system) in _matchCompleteSystems)
            {
                var success = true;

                try
                {
                    foreach (var module in _modules)
                    {
                        _moduleSteps.Add(module.Start(name, system));
                    }

                    system.MatchComplete(endGameResult);
                }
                catch (Exception e)
                {
                    Log.Error(e, $"An error occured on {nameof(MatchComplete)} game system: '{name}' (" +
                                    "game_id=" + _gameId.Value + ")");
                    success = false;
                }
                finally
                {
                    foreach (var moduleStep in _moduleSteps)
                    {
                        moduleStep.Finish(success);
                    }
                    _moduleSteps.Clear();
                }

                _eventsProcessing.Execute();
            }
        }

        /// <summary>
        /// One frame runs in this order: StartFrame on every module, every execute system, every
        /// cleanup system, then FinishFrame. Cleanup systems therefore only run after all execute
        /// systems have finished.
        /// </summary>
        public void Execute()
        {
            StartModulesFrame();

            for (var i = 0; i < _executeSystems.Count; i++)
            {
                var (name, system) = _executeSystems[i];
                var success = true;

                try
                {
                    // StartModules is inside the try, so an exception from a module's Start counts
                    // as this system failing and its Execute is skipped.
                    StartModules(name, system);
                    system.Execute();
                }
                catch (Exception e)
                {
                    Log.Error(e, $"An error occured on Execute game system: '{name}' (" +
                                    "game_id=" + _gameId.Value + ")");

                    success = false;
                }
                finally
                {
                    // Runs in finally, so the steps opened for this system are closed with the
                    // right flag even after an exception.
                    FinishModules(success);
                }

                _eventsProcessing.Execute();
            }

            for (var i = 0; i < _cleanupSystems.Count; i++)
            {
                var (name, system) = _cleanupSystems[i];
                var success = true;

                try
                {
                    StartModules(name, system);
                    system.Cleanup();
                }
                catch (Exception e)
                {
                    Log.Error(e, $"An error occured on Cleanup game system: '{name}' (" +
                                    "game_id=" + _gameId.Value + ")");

                    success = false;
                }
                finally
                {
                    FinishModules(success);
                }

                // Events are also processed after each cleanup system, not only after the execute
                // systems.
                _eventsProcessing.Execute();
            }

            FinishModulesFrame();
        }

        private void StartModulesFrame()
        {
            if (_modules.Length == 0)
            {
                return;
            }

            for (var i = 0; i < _modules.Length; i++)
            {
                _modules[i].StartFrame();
            }
        }

        private void FinishModulesFrame()
        {
            if (_modules.Length == 0)
            {
                return;
            }

            for (var i = 0; i < _modules.Length; i++)
            {
                _modules[i].FinishFrame();
            }
        }

        /// <summary>
        /// Opens one step per module, in module order. With no modules it returns without clearing,
        /// which leaves the list as it was, because FinishModules and the other phases always leave
        /// it empty.
        /// </summary>
        private void StartModules(Symbol name, Entitas.ISystem system)
        {
            if (_modules.Length == 0)
            {
                return;
            }

            _moduleSteps.Clear();

            for (var i = 0; i < _modules.Length; i++)
            {
                _moduleSteps.Add(_modules[i].Start(name, system));
            }
        }

        /// <summary>
        /// Steps finish in the order they were started. If one Finish throws, the later steps are
        /// not finished, the list is still cleared, and the exception propagates out of Execute,
        /// skipping the rest of the frame.
        /// </summary>
        private void FinishModules(bool success)
        {
            if (_moduleSteps.Count == 0)
            {
                return;
            }

            try
            {
                for (var i = 0; i < _moduleSteps.Count; i++)
                {
                    _moduleSteps[i].Finish(success);
                }
            }
            finally
            {
                _moduleSteps.Clear();
            }
        }

        /// <summary>
        /// Tear-down systems get the same step handling as Initialize. Reactive systems are then
        /// deactivated list by list, so a system registered in several lists is deactivated once
        /// per list; release-resources systems are not part of that pass.
        /// </summary>
        public void TearDown()
        {
            _moduleSteps.Clear();

            foreach (var (name, system) in _tearDownSystems)
            {
                var success = true;

                try
                {
                    foreach (var module in _modules)
                    {
                        _moduleSteps.Add(module.Start(name, system));
                    }

                    system.TearDown();
                }
                catch (Exception e)
                {
                    Log.Error(e, $"An error occured on TearDown game system: '{name}' (" +
                                    "game_id=" + _gameId.Value+ ")");
                    success = false;
                }
                finally
                {
                    foreach (var moduleStep in _moduleSteps)
                    {
                        moduleStep.Finish(success);
                    }
                    _moduleSteps.Clear();
                }

                _eventsProcessing.Execute();
            }

            DeactivateReactiveSystems(_initializeSystems.Select(a => a.Item2));
            DeactivateReactiveSystems(_executeSystems.Select(a => a.Item2));
            DeactivateReactiveSystems(_cleanupSystems.Select(a => a.Item2));
            DeactivateReactiveSystems(_tearDownSystems.Select(a => a.Item2));
            DeactivateReactiveSystems(_matchCompleteSystems.Select(a => a.Item2));

            // Clearing after deactivation drops the pipeline's references to the systems, so a
            // second TearDown finds nothing to run.
            _initializeSystems.Clear();
            _executeSystems.Clear();
            _cleanupSystems.Clear();
            _tearDownSystems.Clear();
            _matchCompleteSystems.Clear();

            // The null check means a second TearDown skips disposing.
            if (_eventsProcessing != null)
            {
                _eventsProcessing.Dispose();
                _eventsProcessing = null;
            }
        }

        /// <summary>
        /// Covers both single reactive systems and Entitas Systems groups, which deactivate their
        /// nested reactive systems. Each failure is logged and the remaining systems are still
        /// processed.
        /// </summary>
        private static void DeactivateReactiveSystems(IEnumerable<Entitas.ISystem> systems)
        {
            foreach (var system in systems)
            {
                if (system is Entitas.IReactiveSystem reactiveSystem)
                {
                    try
                    {
                        reactiveSystem.Deactivate();
                    }
                    catch (Exception e)
                    {
                        Log.Error(e, $"Error on deactivate reactive system '{reactiveSystem.GetType().Name}'");
                    }
                }

                if (system is Entitas.Systems systems2)
                {
                    try
                    {
                        systems2.DeactivateReactiveSystems();
                    }
                    catch (Exception e)
                    {
                        Log.Error(e, $"Error on deactivate reactive system '{systems2.GetType().Name}'");
                    }
                }
            }
        }
    }
}
