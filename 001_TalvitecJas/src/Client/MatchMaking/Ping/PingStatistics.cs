namespace Talvitec.Meta.Engine.Api.Ping.Client
{
    /// <summary>
    /// The results of one Ping series. Round-trip figures cover the answered pings only and are 0
    /// when none was answered; the median is 0 unless it was asked for.
    /// </summary>
    public sealed class PingStatistics
    {
        public int SentPings { get; set; }

        public int LostPings { get; set; }

        public int MinRoundTripTimeMs { get; set; }

        public int MaxRoundTripTimeMs { get; set; }

        public int AvgRoundTripTimeMs { get; set; }

        public int MedianRoundTripTimeMs { get; set; }

        public bool IsEndpointReachable => SentPings > LostPings;
    }
}
