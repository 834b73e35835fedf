/*
 * Request that removes one entry, chosen by bundle key, from member data in a lobby. Unlike the
 * kick request, it names no member id, and its response has no fields.
 */
using Talvitec.Meta.Engine.Core.Engine.Serialization;
using MessagePack;

namespace Talvitec.Meta.Engine.Api.Protocol.Lobby
{
    public static class LobbyDeleteMemberDataRpc
    {
        [MessagePackObject]
        public sealed class Request : IRpcCodeProvider
        {
            public RpcCode RpcCode() => global::Talvitec.Meta.Engine.Api.Protocol.RpcCode.LobbyDeleteMemberData;

            [Key(0)]
            public string LobbyId { get; set; }

            [Key(1)]
            public BundleKeyDto Key { get; set; }
        }

        [MessagePackObject]
        public sealed class Response
        {
        }
    }
}
