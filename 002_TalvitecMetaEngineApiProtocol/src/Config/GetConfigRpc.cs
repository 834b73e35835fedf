/*
 * Request for the game configuration, sent with a version number and tagged with the GetConfig
 * code; the response holds the configuration DTO.
 */
using Talvitec.Meta.Engine.Core.Engine.Serialization;
using MessagePack;

namespace Talvitec.Meta.Engine.Api.Protocol.Config
{
    public static class GetConfigRpc
    {
        [MessagePackObject]
        public sealed class Request : IRpcCodeProvider
        {
            /// <summary>
            /// The global:: path is needed because this method is itself named RpcCode and would
            /// hide the enum type.
            /// </summary>
            public RpcCode RpcCode() => global::Talvitec.Meta.Engine.Api.Protocol.RpcCode.GetConfig;

            [Key(0)]
            public int Version { get; set; }
        }

        [MessagePackObject]
        public sealed class Response
        {
            [Key(0)]
            public GameConfigDto ConfigDto { get; set; }
        }
    }
}
