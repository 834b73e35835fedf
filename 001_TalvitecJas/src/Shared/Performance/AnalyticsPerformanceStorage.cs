/*
 * Buffers performance histograms and turns them into analytics events. Write stores a snapshot of
 * each histogram with its battle id, map, time and subject. End emits one "client_performance"
 * event per buffered entry with rounded statistics and two tail percentiles, then empties the
 * buffer. Flush forwards to the analytics client. Begin does nothing, so entries build up from one
 * End to the next.
 */
using System;
using System.Collections.Generic;
using Talvitec.Analytics.Client;
using Talvitec.Jas.Shared.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Time;
using Talvitec.Jas.Shared.Model;

namespace Talvitec.Jas.Shared.Performance
{
    public sealed class AnalyticsPerformanceStorage : IPerformanceStorage
    {
        private readonly IAnalyticsClient _analytics;
        private readonly List<(GameId gameId, string map, Single timeSinceStart, Symbol subject, Histogram value)> _histograms 
            = new List<(GameId gameId, String map, Single timeSinceStart, Symbol subject, Histogram value)>();
        
        public AnalyticsPerformanceStorage(IAnalyticsClient analytics)
        {
            _analytics = analytics;
        }

        public void Begin()
        {
        }

        public void Write(GameId gameId, String map, Single timeSinceStart, Symbol subject, Histogram histogram)
        {
            // Stores a copy rather than the caller's histogram, so a later Add or Clear on the
            // original does not change what End reports.
            _histograms.Add((gameId, map, timeSinceStart, subject, histogram.Clone()));
        }

        public void End()
        {
            foreach (var (gameId, map, timeSinceStart, subject, histogram) in _histograms)
            {
                // For these three subjects the tails come from the low end: p90 and p99 read the
                // 10th and 1st percentiles instead of the 90th and 99th.
                var isInvert = subject == PerformanceSymbols.Fps ||
                               subject == PerformanceSymbols.ServerRateSubject ||
                               subject == PerformanceSymbols.ServerRateFactorSubject;
                
                var p90 = isInvert ? 10 : 90;
                var p99 = isInvert ? 1 : 99;
                
                // Time is cut to an int and then floored to a 10-second bucket by integer
                // division, e.g. 37.8 becomes 37, then 30; statistics are rounded to four
                // decimals.
                _analytics.CreateEvent("client_performance")
                    .Set("subject", subject.Value)
                    .Set("battle_id", gameId.Value)
                    .Set("time_in_battle_seconds", ((int)timeSinceStart / 10 * 10))
                    .Set("map", map)
                    .Set("min", Math.Round(histogram.min, 4))
                    .Set("max", Math.Round(histogram.max, 4))
                    .Set("avg", Math.Round(histogram.Avg, 4))
                    .Set("med", Math.Round(histogram.Median, 4))
                    .Set("p90", Math.Round(histogram.Get(p90), 4))
                    .Set("p99", Math.Round(histogram.Get(p99), 4))
                    .Complete();
            }

            _histograms.Clear();
        }

        public void Flush()
        {
            _analytics.Flush();
        }                
    }
}
