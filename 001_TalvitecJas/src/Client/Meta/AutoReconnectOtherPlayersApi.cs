/*
 * Wraps the gateway client's other-player queries so each call first awaits Reconnect on the
 * authorized connection and then returns the gateway's result as is.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Talvitec.Meta.Engine.Client;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Client.Meta
{
    public class AutoReconnectOtherPlayersApi : IOtherPlayersApi
    {
        private readonly IAuthorizedConnection _authorizedConnection;
        private readonly GatewayClient      _gatewayClient;

        public AutoReconnectOtherPlayersApi(GatewayClient gatewayClient, IAuthorizedConnection authorizedConnection){
            _gatewayClient = gatewayClient;
            _authorizedConnection = authorizedConnection;
        }

        public async Task<bool> GetOnlinePlayerStatus(PlayerId playerId){

            // Runs before every query; if the reconnect throws, the gateway is not called and the
            // exception reaches the caller.
            await this._authorizedConnection.Reconnect();

            return
                await this._gatewayClient.OtherPlayers.GetOnlinePlayerStatus (playerId);
        }

        public async Task<IReadOnlyDictionary<PlayerId, PlayerPublicState>> GetPlayers(IReadOnlyCollection<PlayerId> playerIds){

            await this._authorizedConnection.Reconnect();

            return 
                await this._gatewayClient.OtherPlayers.GetPlayers (playerIds);
        }
    }
}
