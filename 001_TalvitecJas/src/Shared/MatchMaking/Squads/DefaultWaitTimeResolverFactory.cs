using System;
using System.Diagnostics;

namespace Talvitec.Jas.Shared.MatchMaking.Squads
{
    /// <summary>
    /// Measures waits on the monotonic clock, so changes of the wall clock do not age an invite.
    /// </summary>
    public sealed class DefaultWaitTimeResolverFactory : IWaitTimeResolverFactory
    {
        public static readonly DefaultWaitTimeResolverFactory Instance = new DefaultWaitTimeResolverFactory();

        private DefaultWaitTimeResolverFactory()
        {
        }

        public IWaitTimeResolver CreateWaitTimeResolver()
        {
            return new StopwatchWaitTimeResolver(Stopwatch.StartNew());
        }

        private sealed class StopwatchWaitTimeResolver : IWaitTimeResolver
        {
            private readonly Stopwatch _stopwatch;

            public StopwatchWaitTimeResolver(Stopwatch stopwatch)
            {
                _stopwatch = stopwatch;
            }

            public TimeSpan Elapsed => _stopwatch.Elapsed;
        }
    }
}
