/*
 * Pairs a room name with a MatchMakingRequestIdDto, which MessagePack writes as a two-element
 * array that nests the id.
 */
using MessagePack;
namespace Talvitec.Meta.Engine.Api.Protocol.MatchMaking
{
    [MessagePackObject]
    public sealed class MatchMakingTicket
    {
        [Key(0)]
        public string RoomName { get; set; }

        [Key(1)]
        public MatchMakingRequestIdDto RequestId { get; set; }
    }
}
