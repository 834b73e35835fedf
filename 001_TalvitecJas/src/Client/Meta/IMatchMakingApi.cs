/*
 * Async RPC wrapper for matchmaking: Join and Service both return a MatchPlayerRpc response, while
 * Cancel sends a cancel request and returns no value.
 */
using System.Threading.Tasks;
using Talvitec.Meta.Engine.Api.Protocol.MatchMaking;

namespace Talvitec.Jas.Client.Meta
{
    public interface IMatchMakingApi
    {
        Task<MatchPlayerRpc.Response> Join(MatchPlayerRpc.Request request);
        Task<MatchPlayerRpc.Response> Service(MatchPlayerServiceRpc.Request request);
        Task Cancel(CancelMatchingRpc.Request request);
    }
}
