/*
 * Request with no fields that asks for the list of game servers. Each server entry has a host name
 * and a data bundle.
 */
using System.Collections.Generic;
using Talvitec.Meta.Engine.Core.Engine.Serialization;
using MessagePack;

namespace Talvitec.Meta.Engine.Api.Protocol.MatchMaking
{
    public static class GetGameServersRpc
    {
        [MessagePackObject]
        public sealed class Request
        {
        }

        [MessagePackObject]
        public sealed class Response
        {
            /// <summary>
            /// Read-only to callers of the response.
            /// </summary>
            [Key(0)]
            public IReadOnlyList<GameServer> GameServers { get; set; }
        }

        /// <summary>
        /// Data holds the server's properties, such as its region and ping port.
        /// </summary>
        [MessagePackObject]
        public sealed class GameServer
        {
            [Key(0)]
            public string Host { get; set; }

            [Key(1)]
            public BundleDto Data { get; set; }
        }
    }
}
