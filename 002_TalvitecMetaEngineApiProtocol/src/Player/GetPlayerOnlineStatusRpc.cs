/*
 * The request names one player id string and the response returns a single bool, each written as a
 * one-element MessagePack array.
 */
using MessagePack;
namespace Talvitec.Meta.Engine.Api.Protocol.Player
{
    public static class GetPlayerOnlineStatusRpc
    {
        [MessagePackObject]
        public class Request : IRpcCodeProvider
        {
            /// <summary>
            /// Request and Response return the same RpcCode, which ties both directions to
            /// PlayerGetOnlineStatus.
            /// </summary>
            public RpcCode RpcCode() => global::Talvitec.Meta.Engine.Api.Protocol.RpcCode.PlayerGetOnlineStatus;
            
            [Key(0)]
            public string PlayerId { get; set; }
        }

        [MessagePackObject]
        public class Response : IRpcCodeProvider
        {
            public RpcCode RpcCode() => global::Talvitec.Meta.Engine.Api.Protocol.RpcCode.PlayerGetOnlineStatus;
            
            [Key(0)]
            public bool IsOnline { get; set; }
        }
    }
}
