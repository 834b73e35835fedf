using System;
using System.Net.Sockets;

namespace Talvitec.Meta.Engine.Api.Ping.Client
{
    /// <summary>
    /// One ping's result: the round trip when Status is Ok, the socket error when it is
    /// SocketError.
    /// </summary>
    public readonly struct PingReply
    {
        public PingReply(PingStatus status, TimeSpan roundTripTime, SocketError error)
        {
            Status = status;
            RoundTripTime = roundTripTime;
            Error = error;
        }

        public PingStatus Status { get; }

        public TimeSpan RoundTripTime { get; }

        public SocketError Error { get; }
    }
}
