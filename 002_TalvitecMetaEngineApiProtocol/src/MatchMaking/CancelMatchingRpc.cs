/*
 * Request cancelling matchmaking, naming the player and the matchmaking request id. It also
 * carries a data bundle and a ticket of the same type as the one in MatchPlayerRpc's joined
 * result.
 */
using Talvitec.Meta.Engine.Core.Engine.Serialization;
using MessagePack;

namespace Talvitec.Meta.Engine.Api.Protocol.MatchMaking
{
    public static class CancelMatchingRpc
    {
        [MessagePackObject]
        public sealed class Request
        {
            [Key(0)]
            public string PlayerId { get; set; }

            [Key(1)]
            public MatchMakingRequestIdDto RequestId { get; set; }

            [Key(2)]
            public BundleDto Data { get; set; }

            [Key(3)]
            public MatchMakingTicket Ticket { get; set; }
        }

        [MessagePackObject]
        public sealed class Response
        {
        }
    }
}
