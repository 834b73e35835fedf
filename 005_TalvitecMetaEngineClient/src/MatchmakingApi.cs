/*
 * Exposes matchmaking calls over the gateway transport: each method checks that the object is not
 * disposed and sends a single RPC, passing the caller's request unchanged or, for GetGameServers,
 * an empty one.
 */
using System.Threading.Tasks;
using Talvitec.Meta.Engine.Api.Protocol.MatchMaking;
using Talvitec.Meta.Engine.Transport;

namespace Talvitec.Meta.Engine.Client
{
	public class MatchmakingApi: GatewayApiBase
	{
		public MatchmakingApi(IGatewayTransport transport) : base(transport)
		{
		}

		public async Task<MatchPlayerRpc.Response> Join(MatchPlayerRpc.Request request)
		{
			EnsureNotDisposed();
			return await Send<MatchPlayerRpc.Request, MatchPlayerRpc.Response>(request);
		}

		public async Task<MatchPlayerRpc.Response> Service(MatchPlayerServiceRpc.Request request)
		{
			EnsureNotDisposed();
			// The service request is answered with the same response type as Join.
			return await Send<MatchPlayerServiceRpc.Request, MatchPlayerRpc.Response>(request);
		}

		public Task Cancel(CancelMatchingRpc.Request request)
		{
			EnsureNotDisposed();
			// Only completion or failure is returned; the response body is dropped.
			return Send<CancelMatchingRpc.Request, CancelMatchingRpc.Response>(request);
		}

		public async Task<GetGameServersRpc.Response> GetGameServers()
		{
			EnsureNotDisposed();
			var request = new GetGameServersRpc.Request();
			return await Send<GetGameServersRpc.Request, GetGameServersRpc.Response>(request);
		}
	}
}
