namespace Talvitec.Meta.Engine.Api.Protocol
{
    /// <summary>
    /// Sent as the fourth byte of the channel handshake; both sides then frame with it.
    /// </summary>
    public enum ChannelCompression : byte
    {
        Off = 0,
        Lz4 = 1,
    }
}
