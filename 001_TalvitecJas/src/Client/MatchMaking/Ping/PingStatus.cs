namespace Talvitec.Meta.Engine.Api.Ping.Client
{
    /// <summary>
    /// The outcome of one ping datagram.
    /// </summary>
    public enum PingStatus
    {
        Ok,
        Timeout,
        SocketError,
    }
}
