/*
 * Aggregates timing samples into one Histogram per Symbol plus a separate FPS histogram. At each
 * CloseInterval it writes the non-empty ones to an IPerformanceStorage and clears them. Samples
 * are accepted only while the server context has a game, and the first accepted sample starts a
 * stopwatch whose elapsed seconds are passed with every write.
 */
using System;
using System.Diagnostics;

namespace Talvitec.Jas.Shared.Performance
{
    public class PerformanceService : IPerformanceService
    {
        private readonly Contexts _contexts;
        private readonly IPerformanceStorage _storage;
        private readonly Histogram _fps;

        private Stopwatch _timeSinceStart;
        private Histogram[] _histograms = new Histogram[100];
        private Symbol[] _histogramSubjects = new Symbol[100];
        private int _maxHistogramIndex = -1;

        public PerformanceService(Contexts contexts, IPerformanceStorage storage)
        {
            _contexts = contexts;
            _storage = Ensure.NotNull(storage, nameof(storage));
            _fps = new Histogram();
        }

        public void TrackPerformance(Symbol subject, float time)
        {
            if (!_contexts.server.hasGame)
            {
                return;
            }

            if (_timeSinceStart == null)
            {
                _timeSinceStart = Stopwatch.StartNew();
            }

            // Symbol.Index is the slot; both arrays double together until it fits, e.g. index 250
            // grows length 100 to 200 and then to 400.
            var index = subject.Index;
            while (index >= _histograms.Length)
            {
                Array.Resize(ref _histograms, _histograms.Length << 1);
                Array.Resize(ref _histogramSubjects, _histogramSubjects.Length << 1);
            }
            
            var histogram = _histograms[index];
            if (histogram == null)
            {
                histogram = new Histogram();
                _histograms[index] = histogram;
                _histogramSubjects[index] = subject;
                // Tracks the highest used slot so CloseInterval scans only up to it.
                _maxHistogramIndex = Math.Max(_maxHistogramIndex, index);
            }

            histogram.Add(time);
        }

        public void TrackFps(float fps)
        {
            if (!_contexts.server.hasGame)
            {
                return;
            }

            if (_timeSinceStart == null)
            {
                _timeSinceStart = Stopwatch.StartNew();
            }

            _fps.Add(fps);
        }

        public void CloseInterval()
        {
            // Nothing is written before the first tracked sample, since the stopwatch is still
            // null then.
            if (!_contexts.server.hasGame || _timeSinceStart == null)
            {
                return;
            }

            var game = _contexts.server.game;
            var gameId = game.id;
            var map = game.map;
            var timeSinceStart = (float) _timeSinceStart.Elapsed.TotalSeconds;
            _storage.Begin();
            try
            {
                // The FPS histogram is written even when it is empty, unlike the per-subject ones
                // below.
                _storage.Write(gameId, map, timeSinceStart, PerformanceSymbols.Fps, _fps);
                _fps.Clear();
                for (var i = 0; i <= _maxHistogramIndex; i++)
                {
                    var histogram = _histograms[i];
                    if (histogram == null || histogram.count == 0)
                    {
                        continue;
                    }

                    var subject = _histogramSubjects[i];
                    _storage.Write(gameId, map, timeSinceStart, subject, histogram);
                    // Each histogram is cleared right after it is written, which is why
                    // LogPerformanceStorage keeps a clone.
                    histogram.Clear();
                }
            }
            finally
            {
                // End and Flush run even if a Write throws; histograms not yet written then keep
                // their samples into the next interval.
                _storage.End();
                _storage.Flush();
            }
        }

        public void Flush()
        {
            _storage.Flush();
        }
    }
}
