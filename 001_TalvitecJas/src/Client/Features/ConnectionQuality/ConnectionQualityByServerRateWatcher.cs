/*
 * Estimates how often server states arrive compared with the server's replication rate and maps
 * that ratio to a quality level. Execute reads the nominal rate once from the system actor's
 * entity, starts a stopwatch when the first state is counted, and counts every frame flagged as
 * having received a state. GetConnectionQuality divides the count by elapsed time, stores the rate
 * and ratio for FindMetric and reports both to the performance service. The counter and stopwatch
 * are not reset here, so the rate is an average since the first counted state.
 */
using System.Diagnostics;
using Talvitec.Jas.Shared;
using Talvitec.Jas.Shared.CoreGameplay;
using Talvitec.Jas.Shared.Performance;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Client.Features.ConnectionQuality
{
    public class ConnectionQualityByServerRateWatcher : IConnectionQualityBehaviourWatcher
    {
        private readonly Contexts _contexts;
        private readonly IPerformanceService _performanceService;
        private readonly Stopwatch _receiveTime = new Stopwatch();

        private int? _normalServerRate;
        private int _receivedStates;
        private float _serverRate;
        private float _serverRateFactor;

        public ConnectionQualityByServerRateWatcher(Contexts contexts, IPerformanceService performanceService)
        {
            _contexts = contexts;
            _performanceService = performanceService;
            _serverRate = 0;
            _serverRateFactor = 0;
        }
        
        public void Execute()
        {
            if (_normalServerRate is null)
            {
                var entity = _contexts.server.GetEntityWithActor(CcgActorId.System);
                if (entity is null)
                {
                    return;
                }
                // Read once and cached; the cast to int drops any fractional part of the
                // replication rate. Until the entity exists, every quality check returns Unknown.
                _normalServerRate = (int)entity.replicationFps.value;
            }
            
            if (_receivedStates == 0)
            {
                // Restarting while nothing has been counted anchors the timer to the frame in
                // which the first state is counted, so idle frames before it are excluded.
                _receiveTime.Restart();
            }
            if (_contexts.client.isServerStateReceived)
            {
                _receivedStates++; 
            }
        }

        public Maybe<float> FindMetric(ConnectionQualityMetric metric)
        {
            return metric switch
            {
                ConnectionQualityMetric.ServerRate => Maybe<float>.Some(_serverRate),
                ConnectionQualityMetric.ServerRateFactor => Maybe<float>.Some(_serverRateFactor),
                _ => Maybe<float>.None
            };
        }

        public ConnectionQualityType GetConnectionQuality()
        {
            if (_normalServerRate is null)
            {
                _performanceService.TrackPerformance(PerformanceSymbols.ServerRateSubject, 0);
                _performanceService.TrackPerformance(PerformanceSymbols.ServerRateFactorSubject, 0);
                return ConnectionQualityType.Unknown;
            }
            if (_receivedStates == 0)
            {
                _performanceService.TrackPerformance(PerformanceSymbols.ServerRateSubject, 0);
                _performanceService.TrackPerformance(PerformanceSymbols.ServerRateFactorSubject, 0);
                _serverRate = 0;
                _serverRateFactor = 0;
                return ConnectionQualityType.None;
            }
             
            var normalServerRate = _normalServerRate.Value;
            // Example: a nominal rate of 20 with 300 states over 20 s gives 15 per second and a
            // factor of 0.75, which the switch maps to Normal; 0.8 would map to High.
            var serverRate = _receivedStates / _receiveTime.Elapsed.TotalSeconds;
            var serverRateFactor = serverRate / normalServerRate;
            _serverRate = (float) serverRate;
            _serverRateFactor = (float) serverRateFactor;
            _performanceService.TrackPerformance(PerformanceSymbols.ServerRateSubject, _serverRate);
            _performanceService.TrackPerformance(PerformanceSymbols.ServerRateFactorSubject, _serverRateFactor);

            return serverRateFactor switch
            {
                var _ when serverRateFactor <= 0.25 => ConnectionQualityType.None,
                var _ when serverRateFactor <= 0.50 => ConnectionQualityType.Low,
                var _ when serverRateFactor <= 0.75 => ConnectionQualityType.Normal,
                _ => ConnectionQualityType.High,
            };
        }
    }
}
