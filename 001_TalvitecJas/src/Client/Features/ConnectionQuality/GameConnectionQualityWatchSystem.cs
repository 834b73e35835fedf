/*
 * Entitas system that rates connection quality from a ping watcher and a server-rate watcher and
 * drops the connection after sustained bad quality. Watchers run every frame, but quality is
 * recomputed only once per configured recheck period. The lowest watcher quality goes into a
 * three-sample history and is reported only when all three samples were non-negative. Otherwise
 * the reported quality is None. While the reported quality is negative and not Unknown, a
 * stopwatch runs, and once it reaches the configured period the connection is dropped.
 */
using System.Collections.Generic;
using System.Diagnostics;
using Entitas;
using JetBrains.Annotations;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services.Network;
using Talvitec.Jas.Shared.Performance;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;

namespace Talvitec.Jas.Client.Features.ConnectionQuality
{
    [UsedImplicitly]
    public class GameConnectionQualityWatchSystem : IExecuteSystem, IGameConnectionQualityService
    {
        private readonly IClientToServerConnection _connection;
        private readonly GameConnectionQualityConfig _config;
        private readonly List<IConnectionQualityBehaviourWatcher> _connectionQualityWatchers;

        /// <summary>
        /// Ring-buffer position and running sum of the 0/1 samples held in _qualitySeries.
        /// </summary>
        private int _qualitySeriesIndex;
        private int _qualitySeriesSum;

        /// <summary>
        /// Real-time moment after which quality may be recomputed. It starts at zero, so the first
        /// Execute recomputes.
        /// </summary>
        private float _timePossibleUpdateQuality;
        private readonly int[] _qualitySeries = new int[3];
        private readonly Stopwatch _badConnectionTime = new();

        public ConnectionQualityType Quality { get; private set; }

        public GameConnectionQualityWatchSystem(Contexts contexts, IClientToServerConnection connection,
            IPerformanceService performanceService)
        {
            Quality = ConnectionQualityType.Unknown;
            _connection = connection;

            _config = Resources.Load<GameConnectionQualityConfig>("GameConnectionQualityConfig");
            _connectionQualityWatchers = new List<IConnectionQualityBehaviourWatcher>
            {
                new ConnectionQualityByPingWatcher(connection, performanceService, _config),
                new ConnectionQualityByServerRateWatcher(contexts, performanceService)
            };
        }

        public void Execute()
        {
            foreach (var connectionQualityWatcher in _connectionQualityWatchers)
                connectionQualityWatcher.Execute();

            if (Time.realtimeSinceStartup <= _timePossibleUpdateQuality)
                return;

            UpdateConnectionQuality();
            DisconnectOnBadConnection();

            _timePossibleUpdateQuality = Time.realtimeSinceStartup + _config.RecheckTimePeriod;
        }

        /// <summary>
        /// Returns the first value any watcher has for the metric, asking the ping watcher before
        /// the server-rate watcher.
        /// </summary>
        public Maybe<float> FindMetric(ConnectionQualityMetric metric)
        {
            foreach (var watcher in _connectionQualityWatchers)
            {
                var preferredMetric = watcher.FindMetric(metric);
                if (preferredMetric.HasValue)
                    return preferredMetric;
            }

            return Maybe<float>.None;
        }

        private void UpdateConnectionQuality()
        {
            ConnectionQualityType lowerQuality = GetLowerWatchersQuality();
            Quality = GetTotalQualityInSeries(lowerQuality);
        }

        /// <summary>
        /// The sum adds the new sample and subtracts the one it overwrites. Example: samples
        /// [1,1,0] sum to 2, not 3, so None is returned. After three non-negative samples in a row
        /// the sum is 3 and the given quality passes through.
        /// </summary>
        private ConnectionQualityType GetTotalQualityInSeries(ConnectionQualityType quality)
        {
            var index = _qualitySeriesIndex % _qualitySeries.Length;
            var removedQuality = _qualitySeries[index];
            var pushQuality = (int) quality < 0 ? 0 : 1;
            _qualitySeries[index] = pushQuality;
            _qualitySeriesSum = (_qualitySeriesSum + pushQuality) - removedQuality;
            _qualitySeriesIndex = _qualitySeriesIndex + 1;
            if (_qualitySeriesSum == _qualitySeries.Length)
            {
                return quality;
            }

            return ConnectionQualityType.None;
        }

        /// <summary>
        /// Keeps the smallest of High and every watcher's quality by enum order, so the worst
        /// watcher decides.
        /// </summary>
        private ConnectionQualityType GetLowerWatchersQuality()
        {
            var finalQuality = ConnectionQualityType.High;
            foreach (var connectionQualityWatcher in _connectionQualityWatchers)
            {
                var watcherQuality = connectionQualityWatcher.GetConnectionQuality();
                if (watcherQuality < finalQuality)
                    finalQuality = watcherQuality;
            }

            return finalQuality;
        }

        private void DisconnectOnBadConnection()
        {
            if (Quality == ConnectionQualityType.Unknown || (int) Quality >= 0)
            {
                _badConnectionTime.Stop();
                return;
            }

            // The first bad check only starts the timer, so a disconnect can come no earlier than
            // a later check.
            if (_badConnectionTime.IsRunning == false)
            {
                _badConnectionTime.Restart();
                return;
            }

            // The restart means that if quality stays bad, another disconnect is requested one
            // period later.
            if (_badConnectionTime.Elapsed.TotalSeconds >= _config.DisconnectOnBadConnectionPeriod)
            {
                _connection.Disconnect("Bad connection");
                _badConnectionTime.Restart();
            }
        }
    }
}
