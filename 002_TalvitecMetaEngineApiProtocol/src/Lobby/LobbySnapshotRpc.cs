/*
 * Request for a lobby's current state, answered with the lobby DTO.
 */
using Talvitec.Meta.Engine.Core.Lobby;
using MessagePack;

namespace Talvitec.Meta.Engine.Api.Protocol.Lobby
{
    public static class LobbySnapshotRpc
    {
        [MessagePackObject]
        public sealed class Request : IRpcCodeProvider
        {
            public RpcCode RpcCode() => global::Talvitec.Meta.Engine.Api.Protocol.RpcCode.LobbySnapshot;

            [Key(0)]
            public string LobbyId { get; set; }

            /// <summary>
            /// Nullable, so the request can leave the version out.
            /// </summary>
            [Key(1)]
            public int? LobbyVersion { get; set; }
        }

        [MessagePackObject]
        public sealed class Response
        {
            [Key(0)]
            public LobbyDto Lobby { get; set; }
        }
    }
}
