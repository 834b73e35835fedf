/*
 * Request inviting a player, given by string id, into a lobby. Both ids are sent as plain strings,
 * and the response has no fields.
 */
using MessagePack;

namespace Talvitec.Meta.Engine.Api.Protocol.Lobby
{
    public static class LobbyInvitePlayerRpc
    {
        [MessagePackObject]
        public sealed class Request : IRpcCodeProvider
        {
            public RpcCode RpcCode() => global::Talvitec.Meta.Engine.Api.Protocol.RpcCode.LobbyInvitePlayer;

            [Key(0)]
            public string LobbyId { get; set; }

            [Key(1)]
            public string PlayerId { get; set; }
        }

        [MessagePackObject]
        public sealed class Response
        {
        }
    }
}
