/*
 * Matchmaking exchange. The request names a matchmaking request id together with a data bundle,
 * and the response carries one of three result shapes.
 */
using Talvitec.Meta.Engine.Core.Engine.Serialization;
using MessagePack;

namespace Talvitec.Meta.Engine.Api.Protocol.MatchMaking
{
    public static class MatchPlayerRpc
    {
        [MessagePackObject]
        public sealed class Request
        {
            [Key(0)]
            public MatchMakingRequestIdDto RequestId { get; set; }

            [Key(1)]
            public BundleDto Data { get; set; }
        }

        /// <summary>
        /// Exactly one of the three results is set. Join answers with Joined; the service polls
        /// answer with Waiting until Matched.
        /// </summary>
        [MessagePackObject]
        public sealed class Response
        {
            /// <summary>
            /// A reader tells the results apart by which one is non-null; keys 0 to 2 fix which one
            /// is which on the wire.
            /// </summary>
            [Key(0)]
            public PlayerJoinedResult Joined { get; set; }

            [Key(1)]
            public PlayerWaitsResult Waiting { get; set; }

            [Key(2)]
            public PlayerMatchedResult Matched { get; set; }
        }

        [MessagePackObject]
        public sealed class PlayerJoinedResult
        {
            /// <summary>
            /// The number of players gathered in the room so far.
            /// </summary>
            [Key(0)]
            public int PlayersInRoom { get; set; }

            /// <summary>
            /// This ticket type is the one CancelMatchingRpc sends back.
            /// </summary>
            [Key(1)]
            public MatchMakingTicket Ticket { get; set; }
        }

        [MessagePackObject]
        public sealed class PlayerWaitsResult
        {
            [Key(0)]
            public int PlayersInRoom { get; set; }
        }

        [MessagePackObject]
        public sealed class PlayerMatchedResult
        {
            /// <summary>
            /// Everything needed to reach the game: its id, the server's address and port, and a
            /// game data bundle.
            /// </summary>
            [Key(0)]
            public string GameId { get; set; }

            [Key(1)]
            public string ServerAddress { get; set; }

            [Key(2)]
            public int ServerPort { get; set; }

            [Key(3)]
            public BundleDto GameData { get; set; }
        }
    }
}
