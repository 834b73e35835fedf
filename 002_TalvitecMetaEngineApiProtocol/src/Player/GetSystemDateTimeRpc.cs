/*
 * Exchanges a request with no fields for a response holding one long, and both are tagged with the
 * SystemGetDateTime RpcCode.
 */
using MessagePack;
namespace Talvitec.Meta.Engine.Api.Protocol.Player
{
    public static class GetSystemDateTimeRpc
    {
        [MessagePackObject]
        public sealed class Request : IRpcCodeProvider
        {
            public RpcCode RpcCode() => global::Talvitec.Meta.Engine.Api.Protocol.RpcCode.SystemGetDateTime;
        }

        [MessagePackObject]
        public sealed class Response : IRpcCodeProvider
        {
            public RpcCode RpcCode() => global::Talvitec.Meta.Engine.Api.Protocol.RpcCode.SystemGetDateTime;
            /// <summary>
            /// A bare long, with no unit or time zone carried in the message; its meaning depends
            /// on how the sender fills it.
            /// </summary>
            [Key(0)]
            public long Ticks { get; set; }
        }
    }
}
