/*
 * Pairs a long CreatedAt with an int RequestNumber, which MessagePack writes as a two-element
 * array.
 */
using MessagePack;
namespace Talvitec.Meta.Engine.Api.Protocol.MatchMaking
{
    [MessagePackObject]
    public sealed class MatchMakingRequestIdDto
    {
        [Key(0)]
        public long CreatedAt { get; set; }

        [Key(1)]
        public int RequestNumber { get; set; }
    }
}
