/*
 * Wraps a set of execute systems to report client performance and ECS usage to a Prometheus push
 * gateway. The constructor zeroes gauges for every context and hooks entity creation and
 * destruction; new entities get component add and remove handlers, so gauges track live counts
 * while counters only grow. On the first Execute each child execute system is replaced by a timing
 * wrapper, and after each frame the connection's byte totals feed traffic counters. Initialize
 * starts the periodic pusher, and TearDown zeroes the gauges and stops it.
 */
using System;
using System.Diagnostics;
using System.Net.Http;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services.Network;
using Talvitec.Jas.Shared.CoreGameplay;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.Model;
using Prometheus;
using ILog = Talvitec.Jas.Shared.Logging.ILog;

namespace Talvitec.Jas.Client.CoreGameplay.Features.Performance
{
    public class PrometheusPerformanceSystems : Feature
    {
        private static readonly ILog Log = LogManager.CreateLog<PrometheusPerformanceSystems>();

        private static readonly Gauge EntitiesGauge = Metrics.CreateGauge(
            "jas_entities_count",   
            "Count of entities", 
            "context", "actor");

        private static readonly Gauge ComponentsGauge = Metrics.CreateGauge(
            "jas_components_count",
            "Count of components",
            "context", "component", "actor");

        /// <summary>
        /// Counterpart of EntitiesGauge that is never decremented, so it counts entities ever
        /// created per context and actor.
        /// </summary>
        private static readonly Counter EntitiesCounter = Metrics.CreateCounter(
            "jas_entities_count_inc",
            "Count of entities monotonic increase",
            "context", "actor");

        private static readonly Counter ComponentsCounter = Metrics.CreateCounter(
            "jas_components_count_inc",
            "Count of components monotonic increase",
            "context", "component", "actor");

        private static readonly Counter TrafficCounter = Metrics.CreateCounter(
            "jas_network_traffic",
            "Network traffic",
            "actor", "type");
        
        private readonly MetricPusher _pusher;

        private readonly string _actorId;
        private readonly Contexts _contexts;
        private readonly IClientToServerConnection _connection;

        private bool _executeSystemsOverridden;

        public PrometheusPerformanceSystems(Contexts contexts, IClientToServerConnection connection, GameId gameId, CcgActorId actorId)
        {
            _contexts = contexts;
            _connection = connection;
            // This string is the actor label on every metric.
            _actorId = actorId.Value.ToString();

            foreach (var context in contexts.allContexts)
            {
                // The metrics are static, so zeroing here makes each gauge start from 0 even if an
                // earlier instance in the same process left values behind.
                ResetMetrics(context);
                SubscribeToEcsEvents(context);
            }
            
            var basicAuth = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("METRICS_USER:METRICS_PASSWORD"));
            
            var httpClient = new HttpClient();
            httpClient.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Basic", basicAuth);
            
            // Spreads actors over 20 ports starting at 9091. Actor 45 gets 9091 + 45 % 20 = 9096,
            // and actor 20 shares port 9091 with actor 0.
            var port = 9091 + actorId.Value % 20;
            // Pushes every 10000 ms under a job named from the connection address and the game id,
            // reusing one HttpClient for each push.
            _pusher = new MetricPusher(new MetricPusherOptions
            {
                Endpoint = $"http://203.0.113.10:{port}/metrics",
                Job = _connection.Address + ":" + gameId.Value,
                IntervalMilliseconds = 10000,
                HttpClientProvider = () => httpClient
            });
        }

        public override void Initialize()
        {
            Log.Info("Initialize");
            _pusher.Start();
            base.Initialize();
        }

        public override void Execute()
        {
            // Wrapping waits until the first Execute and happens once, guarded by
            // _executeSystemsOverridden. Each entry of the base execute list is replaced in place
            // by a timing wrapper, so later frames call the wrappers.
            if (!_executeSystemsOverridden)
            {
                for (var i = 0; i < _executeSystems.Count; i++)
                {
                    _executeSystems[i] = new PrometheusTrackPerformanceSystem(_executeSystems[i], _actorId);
                }   
                _executeSystemsOverridden = true;
            }
            base.Execute();
            TrackNetworkStatistics();
        }

        public override void TearDown()
        {
            Log.Info("TearDown");
            // Child systems tear down first. Gauges are then zeroed and the pusher is stopped,
            // which ends the periodic pushes.
            base.TearDown();
            foreach (var context in _contexts.allContexts)
            {
                ResetMetrics(context);
            }
            _pusher.Stop();
        }

        private void ResetMetrics(IContext context)
        {
            EntitiesGauge.WithLabels(context.contextInfo.name, _actorId).Set(0);
            foreach (var componentType in context.contextInfo.componentTypes)
            {
                ComponentsGauge.WithLabels(context.contextInfo.name, componentType.Name, _actorId).Set(0);
            }
        }

        private void SubscribeToEcsEvents(IContext context)
        {
            context.OnEntityCreated += OnEntityCreated;
            context.OnEntityDestroyed += OnEntityDestroyed;
        }

        private void OnEntityCreated(IContext context, IEntity entity)
        {
            EntitiesGauge.WithLabels(context.contextInfo.name, _actorId).Inc();
            EntitiesCounter.WithLabels(context.contextInfo.name, _actorId).Inc();
            entity.OnComponentAdded += OnComponentAdded;
            entity.OnComponentRemoved += OnComponentRemoved;
        }

        private void OnEntityDestroyed(IContext context, IEntity entity)
        {
            EntitiesGauge.WithLabels(context.contextInfo.name, _actorId).Dec();
        }

        private void OnComponentAdded(IEntity entity, int index, IComponent component)
        {
            ComponentsGauge.WithLabels(entity.contextInfo.name, component.GetType().Name, _actorId).Inc();
            ComponentsCounter.WithLabels(entity.contextInfo.name, component.GetType().Name, _actorId).Inc();
        }

        private void OnComponentRemoved(IEntity entity, int index, IComponent component)
        {
            ComponentsGauge.WithLabels(entity.contextInfo.name, component.GetType().Name, _actorId).Dec();
        }

        private void TrackNetworkStatistics()
        {
            var statistics = _connection.ConnectionStatistics;
            // IncTo raises each counter to the connection's cumulative byte total and leaves it
            // unchanged if it is already higher, so the counter follows the running total without
            // double counting.
            TrafficCounter.WithLabels(_actorId, "out_u").IncTo(statistics.SendUnreliableBytes);
            TrafficCounter.WithLabels(_actorId, "out_r").IncTo(statistics.SendReliableBytes);
            TrafficCounter.WithLabels(_actorId, "in").IncTo(statistics.ReceivedBytes);
        }
    }

    /// <summary>
    /// Decorator that times one execute system with a reused Stopwatch and records the elapsed
    /// milliseconds in a histogram labelled by system name and actor.
    /// </summary>
    public sealed class PrometheusTrackPerformanceSystem : IExecuteSystem
    {
        /// <summary>
        /// Buckets are in milliseconds, from 0.1 to 30. A 3 ms run counts toward the 5.0 bucket and
        /// every larger one, and anything over 30 lands only in the +Inf bucket.
        /// </summary>
        private static readonly Histogram SystemsPerformanceHistogram = Metrics.CreateHistogram(
            "jas_client_systems",
            "Client systems performance (millis)",
            new HistogramConfiguration
            {
                LabelNames = new [] { "system", "actor" },
                Buckets = new [] { 0.1, 0.25, 0.5, 0.75, 1.0, 2.5, 5.0, 7.5, 10.0, 15.0, 30.0 }
            });

        private readonly Stopwatch _sw = new Stopwatch();
        private readonly IExecuteSystem _system;
        private readonly string _systemName;
        private readonly string _actorId;

        public PrometheusTrackPerformanceSystem(IExecuteSystem system, string actorId)
        {
            _system = system;
            _actorId = actorId;
            // Backticks in generic type names are replaced, so List`1 becomes List_1 as a label
            // value.
            _systemName = system.GetType().Name.Replace("`", "_");
        }
        
        public void Execute()
        {
            _sw.Restart();
            _system.Execute();
            _sw.Stop();
            SystemsPerformanceHistogram.WithLabels(_systemName, _actorId).Observe(_sw.Elapsed.TotalMilliseconds);
        }
    }
}
