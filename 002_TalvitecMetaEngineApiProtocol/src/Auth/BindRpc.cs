/*
 * MessagePack request and response for binding authentication factors, reusing AuthorizeRpc's
 * factor type. The response carries only a success flag.
 */
using MessagePack;

namespace Talvitec.Meta.Engine.Api.Protocol.Auth
{
    public static class BindRpc
    {
        [MessagePackObject]
        public sealed class Request
        {
            [Key(0)]
            public AuthorizeRpc.AuthFactor[] AuthFactors { get; set; }
        }

        [MessagePackObject]
        public sealed class Response
        {
            [Key(0)]
            public bool IsSuccess { get; set; }
        }
    }
}
