/*
 * Request writing a list of bundle entries into a lobby's shared data, all in one call. The
 * response has no fields.
 */
using System.Collections.Generic;
using Talvitec.Meta.Engine.Core.Engine.Serialization;
using MessagePack;

namespace Talvitec.Meta.Engine.Api.Protocol.Lobby
{
    public static class LobbySetDataRpc
    {
        [MessagePackObject]
        public sealed class Request : IRpcCodeProvider
        {
            public RpcCode RpcCode() => global::Talvitec.Meta.Engine.Api.Protocol.RpcCode.LobbySetData;

            [Key(0)]
            public string LobbyId { get; set; }

            [Key(1)]
            public List<BundleEntryDto> DataEntries { get; set; }
        }

        [MessagePackObject]
        public sealed class Response
        {
        }
    }
}
