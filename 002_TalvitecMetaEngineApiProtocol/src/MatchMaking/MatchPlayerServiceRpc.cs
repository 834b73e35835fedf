using MessagePack;

namespace Talvitec.Meta.Engine.Api.Protocol.MatchMaking
{
    /// <summary>
    /// Polls the matching started by MatchPlayerRpc; the answer is a MatchPlayerRpc.Response.
    /// </summary>
    public static class MatchPlayerServiceRpc
    {
        [MessagePackObject]
        public sealed class Request
        {
            [Key(0)]
            public MatchMakingTicket Ticket { get; set; }
        }
    }
}
