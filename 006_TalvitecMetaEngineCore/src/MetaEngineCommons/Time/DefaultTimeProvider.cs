/*
 * A single shared ITimeProvider. NowAndWatch returns the UTC time together with a stopwatch
 * started just before it, so elapsed time is measured by the monotonic Stopwatch and not by the
 * wall clock.
 */
using System;
using System.Diagnostics;

namespace Talvitec.Meta.Engine.Commons.Time
{
    /// <summary>
    /// The system clock (UTC) and a monotonic stopwatch.
    /// </summary>
    public sealed class DefaultTimeProvider : ITimeProvider
    {
        /// <summary>
        /// The private constructor keeps Instance the only object of this class.
        /// </summary>
        public static readonly DefaultTimeProvider Instance = new DefaultTimeProvider();

        private DefaultTimeProvider()
        {
        }

        public DateTime NowAndWatch(out IStopwatch stopwatch)
        {
            stopwatch = new SystemStopwatch(Stopwatch.StartNew());
            return DateTime.UtcNow;
        }

        private sealed class SystemStopwatch : IStopwatch
        {
            private readonly Stopwatch _stopwatch;

            public SystemStopwatch(Stopwatch stopwatch)
            {
                _stopwatch = stopwatch;
            }

            public TimeSpan Elapsed => _stopwatch.Elapsed;
        }
    }
}
