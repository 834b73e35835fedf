using System;

namespace Talvitec.Meta.Engine.Api.Ping.Client
{
    /// <summary>
    /// How many datagrams one Ping sends, how long each waits for its echo, and whether the
    /// median round trip is computed as well as the average.
    /// </summary>
    public sealed class UdpPingClientOptions
    {
        public int PingsCount { get; set; } = 4;

        public TimeSpan Timeout { get; set; } = TimeSpan.FromSeconds(1);

        public bool CalculateMedian { get; set; } = true;
    }
}
