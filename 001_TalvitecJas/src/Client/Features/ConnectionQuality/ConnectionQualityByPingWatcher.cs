/*
 * Samples the connection's ping into a bounded history on each Execute and turns that history into
 * a quality level when GetConnectionQuality is called. Once 30 samples are held, Execute
 * overwrites entries in ring order. GetConnectionQuality takes the median, keeps it for FindMetric
 * and clears the history, so each check covers only samples gathered since the previous one.
 * FindMetric therefore reports the ping from the last quality check, not the latest sample.
 */
using System.Collections.Generic;
using Talvitec.Jas.Shared;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services.Network;
using Talvitec.Jas.Shared.Extensions;
using Talvitec.Jas.Shared.Performance;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Client.Features.ConnectionQuality
{
    public class ConnectionQualityByPingWatcher : IConnectionQualityBehaviourWatcher
    {
        private static readonly Symbol PingSubject = Symbol.ValueOf("ping");
        private const int MaxHistoryLength = 30;

        private readonly IClientToServerConnection _connection;
        private readonly IPerformanceService _performanceService;
        private readonly GameConnectionQualityConfig _config;

        /// <summary>
        /// Sized to the cap up front; once full, new samples replace the entry at
        /// _historyOverflowIndex instead of growing the list.
        /// </summary>
        private readonly List<int> _pingHistory = new List<int>(MaxHistoryLength);
        private int _historyOverflowIndex;

        private Maybe<float> _ping;

        public ConnectionQualityByPingWatcher(IClientToServerConnection connection,
            IPerformanceService performanceService, GameConnectionQualityConfig config)
        {
            _connection = connection;
            _config = config;
            _performanceService = performanceService;
        }
        
        public void Execute()
        {
            if (_connection.Ping.TryGet(out var ping) == false)
            {
                return;
            }

            if (_pingHistory.Count < MaxHistoryLength)
            {
                _pingHistory.Add(ping);
                _performanceService.TrackPerformance(PingSubject, ping);
                return;
            }

            // The index wraps by modulo the count: after slot 29 is written it returns to 0, so
            // the oldest sample is replaced next.
            _pingHistory[_historyOverflowIndex] = ping;
            _historyOverflowIndex++;
            _historyOverflowIndex %= _pingHistory.Count;
        }

        public Maybe<float> FindMetric(ConnectionQualityMetric metric)
        {
            return metric switch
            {
                ConnectionQualityMetric.Ping => _ping,
                _ => Maybe<float>.None
            };
        }
        
        public ConnectionQualityType GetConnectionQuality()
        {
            if (_pingHistory.IsNullOrEmpty())
            {
                _ping = Maybe<float>.None;
                return ConnectionQualityType.None;
            }
            
            // Sorting in place and reading the middle index gives the median, the upper one for
            // even counts. For example, [40, 20, 70, 30] sorts to [20, 30, 40, 70] and index 2
            // gives 40. With the default thresholds of 30 and 60, that yields Normal.
            _pingHistory.Sort();
            var ping = _pingHistory[_pingHistory.Count / 2];
            _ping = Maybe<float>.Some(ping);
            _pingHistory.Clear();
            _historyOverflowIndex = 0;
            
            if (ping > _config.LowQualityPing)
            {
                return ConnectionQualityType.Low;
            }

            if (ping > _config.MediumQualityPing)
            {
                return ConnectionQualityType.Normal;
            }

            return ConnectionQualityType.High;
        }
    }
}
