/*
 * Collects the histograms written during one interval. At End it logs a table of the 25 subjects
 * with the largest sum and then empties its state; Begin and Flush do nothing.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.Model;

namespace Talvitec.Jas.Shared.Performance
{
    public sealed class LogPerformanceStorage : IPerformanceStorage
    {
        private static readonly ILog Log = LogManager.CreateLog<LogPerformanceStorage>();

        private readonly StringBuilder _builder = new StringBuilder();
        private readonly List<(Symbol, Histogram)> _histograms = new List<(Symbol, Histogram)>();

        public void Begin()
        {
        }

        public void Write(GameId gameId, string map, float timeSinceStart, Symbol subject, Histogram histogram)
        {
            // Cloned because PerformanceService clears each histogram right after writing it; the
            // game id, map and time are not kept.
            _histograms.Add((subject, histogram.Clone()));
        }

        public void End()
        {
            _builder.AppendLine("Performance:");
            foreach (var (subject, histogram) in _histograms.OrderByDescending(a => a.Item2.sum).Take(25))
            {
                // The subject is padded to 80 characters and left aligned, and avg is sum divided
                // by count, e.g. sum 12 over count 4 gives 3.0000.
                _builder.AppendLine($"  {$"{subject}",-80}"
                                    + $" count: {histogram.count},"
                                    + $" p99: {histogram.Get(99.0f):F4},"
                                    + $" p95: {histogram.Get(95.0f):F4},"
                                    + $" p90: {histogram.Get(90.0f):F4},"
                                    + $" med: {histogram.Get(50.0f):F4},"
                                    + $" min: {histogram.min:F4},"
                                    + $" max: {histogram.max:F4},"
                                    + $" avg: {histogram.sum / histogram.count:F4},"
                                    + $" sum: {histogram.sum:F4}");
            }
            
            Log.Info(_builder.ToString());
            // Clearing both lets the next interval start with an empty table.
            _histograms.Clear();
            _builder.Clear();
        }

        public void Flush()
        {
        }
    }
}
