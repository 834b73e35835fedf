using MessagePack;

namespace Talvitec.Meta.Engine.Api.Protocol
{
    /// <summary>
    /// The payload of an error reply (RPC code -1). Code holds an ErrorCode value.
    /// </summary>
    [MessagePackObject]
    public sealed class Error
    {
        [Key(0)]
        public int Code { get; set; }

        [Key(1)]
        public string Message { get; set; }
    }
}
