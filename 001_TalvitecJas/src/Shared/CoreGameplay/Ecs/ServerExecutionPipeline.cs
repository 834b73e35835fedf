/*
 * Runs one game's ECS systems on the server, phase by phase. Each added system is placed in the
 * initialize, execute, cleanup and tear-down lists that match the interfaces it implements, and
 * event systems are handed to a shared EventsProcessingSystems. After every system call in every
 * phase, that event processor runs, so events raised by one system are dispatched before the next
 * system starts. An exception from a system is logged with the game id and the phase carries on.
 * Init, execute and cleanup are timed into Prometheus histograms, and Execute runs cleanup itself
 * at its end. TearDown deactivates reactive systems, empties every list and disposes the event
 * processor.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Events;
using Talvitec.Jas.Shared.CoreGameplay.Rooms;
using Talvitec.Jas.Shared.Logging;
using Prometheus;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs
{
    public class ServerExecutionPipeline
    {
        /// <summary>
        /// Metrics are static, so every pipeline instance in the process reports into the same
        /// histograms and counters, registered once by the static constructor.
        /// </summary>
        private static readonly Histogram GameSystemsInitTime;
        private static readonly Histogram GameSystemsCleanupTime;
        private static readonly Histogram GameSystemsExecutionTime;
        private static readonly Counter GameSystemsInitErrors;
        private static readonly Counter GameSystemsCleanupErrors;
        private static readonly Counter GameSystemsExecutionErrors;

        private readonly Contexts _contexts;
        /// <summary>
        /// Lists keep registration order, which is the run order. The type name is captured at add
        /// time only for error logs.
        /// </summary>
        private readonly List<(string name, IInitializeSystem system)> _initializeSystems = new List<(string name, IInitializeSystem system)>();
        private readonly List<(string name, IExecuteSystem system)> _executeSystems = new List<(string name, IExecuteSystem system)>();
        private readonly List<(string name, ICleanupSystem system)> _cleanupSystems = new List<(string name, ICleanupSystem system)>();
        private readonly List<(Symbol name, ITearDownSystem system)> _tearDownSystems = new List<(Symbol name, ITearDownSystem system)>();
        /// <summary>
        /// One stopwatch is shared by the phases and restarted at the start of each, so phases must
        /// not overlap.
        /// </summary>
        private readonly Stopwatch _sw = new Stopwatch();
        private static readonly ILog Log = LogManager.CreateLog<ServerExecutionPipeline>();
        private EventsProcessingSystems _eventsProcessing;

        static ServerExecutionPipeline()
        {
            // Bucket bounds are written in milliseconds and divided by 1000, because the
            // histograms record seconds: 0.1 ms becomes 0.0001 s and 30 ms becomes 0.03 s.
            // Anything slower falls into the histogram's implicit +Inf bucket.
            var buckets = new double[] {0.1, 0.25, 0.5, 0.75, 1, 1.5, 2, 2.5, 3, 4, 5, 7.5, 10, 15, 30}
            .Select(millis => millis / 1e3)
            .ToArray();

            GameSystemsInitTime = Prometheus.Metrics.CreateHistogram("jas_game_init_time_seconds", "Game systems init time", new HistogramConfiguration
            {
                Buckets = buckets
            });

            GameSystemsExecutionTime = Prometheus.Metrics.CreateHistogram("jas_game_exec_time_seconds", "Game systems execution time", new HistogramConfiguration
            {
                Buckets = buckets
            });

            GameSystemsCleanupTime = Prometheus.Metrics.CreateHistogram("jas_game_cleanup_time_seconds", "Game systems cleanup time", new HistogramConfiguration
            {
                Buckets = buckets
            });

            GameSystemsInitErrors = Prometheus.Metrics.CreateCounter("jas_game_init_errors_total", "Game systems init errors");

            GameSystemsExecutionErrors = Prometheus.Metrics.CreateCounter("jas_game_exec_errors_total", "Game systems execution errors");

            GameSystemsCleanupErrors = Prometheus.Metrics.CreateCounter("jas_game_cleanup_errors_total", "Game systems cleanup errors");
        }

        public ServerExecutionPipeline(Contexts contexts)
        {
            _contexts = contexts;
            _eventsProcessing = new EventsProcessingSystems(contexts);
        }

        /// <summary>
        /// The checks are independent ifs, not else-ifs, so a system implementing several
        /// interfaces is placed in every matching list and runs in each of those phases. Adding the
        /// same instance twice makes it run twice.
        /// </summary>
        public void Add(ISystem system)
        {
            if (system is IInitializeSystem initSystem)
            {
                Add(initSystem);
            }

            if (system is IExecuteSystem executeSystem)
            {
                Add(executeSystem);
            }

            if (system is ICleanupSystem cleanupSystem)
            {
                Add(cleanupSystem);
            }

            if (system is ITearDownSystem tearDownSystem)
            {
                Add(tearDownSystem);
            }

            if (system is IEventSystem eventSystem)
            {
                Add(eventSystem);
            }
        }

        private void Add(IInitializeSystem system)
        {
            _initializeSystems.Add((system.GetType().Name, system));
        }

        private void Add(IExecuteSystem system)
        {
            _executeSystems.Add((system.GetType().Name, system));
        }

        private void Add(ICleanupSystem system)
        {
            _cleanupSystems.Add((system.GetType().Name, system));
        }

        private void Add(ITearDownSystem system)
        {
            _tearDownSystems.Add((Symbol.ValueOf(system.GetType().Name), system));
        }

        private void Add(IEventSystem system)
        {
            _eventsProcessing.Add(system);
        }

        public void Initialize()
        {
            // The measured time includes the event processing done after each system, not just the
            // systems themselves.
            _sw.Restart();
            foreach ((string name, IInitializeSystem system) in _initializeSystems)
            {
                try
                {
                    system.Initialize();
                }
                catch (Exception exception)
                {
                    Log.Error(exception, $"An error occured on Initialize game system: '{name}' (game_id={_contexts.server.game.id.Value})");
                    GameSystemsInitErrors.Inc();
                }

                // Events are processed even when the system just threw, so anything it raised
                // before failing is still dispatched.
                _eventsProcessing.Execute();
            }

            GameSystemsInitTime.Observe(_sw.Elapsed.TotalSeconds);
        }

        public void Execute()
        {
            _sw.Restart();
            foreach ((string name, IExecuteSystem system) in _executeSystems)
            {
                try
                {
                    // Break is reset before each call so a flag left over from an earlier tick
                    // cannot stop this one. When a system sets it, the loop ends immediately,
                    // skipping the remaining execute systems and the event processing below for
                    // this system. The timing and cleanup after the loop still run.
                    if (system is IBreakSystem breakSystem)
                    {
                        breakSystem.Break = false;
                        breakSystem.Execute();
                        if (breakSystem.Break)
                            break;
                    }
                    else
                        system.Execute();
                }
                catch (Exception exception)
                {
                    Log.Error(exception, $"An error occured on Execute game system: '{name}' (game_id={_contexts.server.game.id.Value})");
                    GameSystemsExecutionErrors.Inc();
                }

                _eventsProcessing.Execute();
            }

            GameSystemsExecutionTime.Observe(_sw.Elapsed.TotalSeconds);

            // Cleanup is part of every Execute call and is timed into its own histogram, separate
            // from the execute time.
            ExecuteCleanup();
        }

        public void TearDown()
        {
            // Tear-down is neither timed nor counted in the error metrics; failures are only
            // logged.
            foreach ((Symbol name, ITearDownSystem system) in _tearDownSystems)
            {
                try
                {
                    system.TearDown();
                }
                catch (Exception exception)
                {
                    Log.Error(exception, $"An error occured on TearDown game system: '{name}' (" +
                                         $"game_id={_contexts.server.game.id.Value})");
                }

                _eventsProcessing.Execute();
            }

            // Deactivation walks all four lists, so a system registered in several phases is
            // reached once per list.
            DeactivateReactiveSystems(_initializeSystems.Select(kv => kv.system));
            DeactivateReactiveSystems(_executeSystems.Select(kv => kv.system));
            DeactivateReactiveSystems(_cleanupSystems.Select(kv => kv.system));
            DeactivateReactiveSystems(_tearDownSystems.Select(kv => kv.system));

            // After clearing, the loops in Initialize, Execute and cleanup have nothing to run.
            _initializeSystems.Clear();
            _executeSystems.Clear();
            _cleanupSystems.Clear();
            _tearDownSystems.Clear();

            // The null check lets a second TearDown skip disposal instead of disposing twice.
            if (_eventsProcessing != null)
            {
                _eventsProcessing.Dispose();
                _eventsProcessing = null;
            }
        }

        /// <summary>
        /// Handles both single reactive systems and Entitas Systems groups, which pass the
        /// deactivation down to their children. Each failure is caught and logged on its own, so
        /// one bad system does not stop the others from being deactivated.
        /// </summary>
        private static void DeactivateReactiveSystems(IEnumerable<ISystem> systems)
        {
            foreach (var system in systems)
            {
                if (system is IReactiveSystem react)
                {
                    try
                    {
                        react.Deactivate();
                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception, $"Error on deactivate reactive system '{react.GetType().Name}'");
                    }
                }

                if (system is Entitas.Systems group)
                {
                    try
                    {
                        group.DeactivateReactiveSystems();
                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception, $"Error on deactivate reactive system '{group.GetType().Name}'");
                    }
                }
            }
        }

        private void ExecuteCleanup()
        {
            _sw.Restart();
            foreach ((string name, ICleanupSystem system) in _cleanupSystems)
            {
                try
                {
                    system.Cleanup();
                }
                catch (Exception exception)
                {
                    Log.Error(exception, $"An error occured on Cleanup game system: '{name}' (game_id={_contexts.server.game.id.Value})");
                    GameSystemsCleanupErrors.Inc();
                }

                _eventsProcessing.Execute();
            }

            GameSystemsCleanupTime.Observe(_sw.Elapsed.TotalSeconds);
        }
    }
}
