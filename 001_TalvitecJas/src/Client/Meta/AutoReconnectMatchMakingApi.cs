/*
 * Wraps the gateway client's matchmaking calls: Join and Service first await Reconnect on the
 * authorized connection and only then forward the request, returning the gateway's response
 * unchanged, while Cancel forwards straight to the gateway.
 */
using System.Threading.Tasks;
using Talvitec.Meta.Engine.Api.Protocol.MatchMaking;
using Talvitec.Meta.Engine.Client;

namespace Talvitec.Jas.Client.Meta
{
    public class AutoReconnectMatchMakingApi : IMatchMakingApi
    {
        private readonly GatewayClient          _gatewayClient;
        private readonly IAuthorizedConnection _authorizedConnection;

        public AutoReconnectMatchMakingApi(GatewayClient gatewayClient, IAuthorizedConnection authorizedConnection)
        {
            _gatewayClient       = gatewayClient;
            _authorizedConnection = authorizedConnection;
        }

        public async Task<MatchPlayerRpc.Response> Join(MatchPlayerRpc.Request request)
        {
            // The reconnect must finish before the request is sent; if it throws, Join fails
            // without reaching the gateway.
            await _authorizedConnection.Reconnect();
            return await _gatewayClient.Matchmaking.Join(request);
        }

        public async Task<MatchPlayerRpc.Response> Service(MatchPlayerServiceRpc.Request request)
        {
            await _authorizedConnection.Reconnect();
            return await _gatewayClient.Matchmaking.Service(request);
        }
                
        /// <summary>
        /// No reconnect here: the cancel is sent on whatever connection currently exists.
        /// </summary>
        public Task Cancel(CancelMatchingRpc.Request request)
        {
            return _gatewayClient.Matchmaking.Cancel(request);
        }
    }
}
