/*
 * Entry point that builds the gateway API groups over one shared transport and exposes connect,
 * disconnect and connection state through that transport. Dispose runs the groups' own disposal
 * before disposing the shared transport.
 */
using System;
using System.Threading.Tasks;
using Talvitec.Meta.Engine.Commons.Serialization;
using Talvitec.Meta.Engine.Transport;

namespace Talvitec.Meta.Engine.Client
{
    public class GatewayClient : IDisposable
    {
        readonly IGatewayTransport _transport;
        
        public readonly LobbyApi Lobby;
        public readonly PlayerApi Player;
        public readonly MatchmakingApi Matchmaking;
        public readonly OtherPlayersApi OtherPlayers;
        public readonly ConfigApi Config;

        volatile bool _disposed;

        public GatewayClient(
            IGatewayTransport transport, 
            ISerializer serializer,
            IGatewayClientConfigCache configCache)
        {
            _transport = transport;
            
            // All groups receive the same transport instance, so Connect or Disconnect here
            // affects every one of them. Only Player also takes the serializer, and only Config
            // takes the cache.
            Lobby = new LobbyApi(transport);
            Player = new PlayerApi(transport, serializer);
            Matchmaking = new MatchmakingApi(transport);
            OtherPlayers = new OtherPlayersApi(transport);
            Config = new ConfigApi(transport, configCache);
        }
        
        public bool Connected => _transport.Connected;

        public Task Connect()
        {
            return _transport.Connect();
        }
        
        public void Disconnect()
        {
            _transport.Disconnect();
        }
        
        public void Dispose()
        {
            if (_disposed) return;

            Lobby.Dispose();
            Player.Dispose();
            OtherPlayers.Dispose();
            Config.Dispose();
            // The transport is disposed after the groups, so any group disposal that still uses it
            // runs first. Once disposal has completed, a second call returns at the flag check.
            _transport.Dispose();
            _disposed = true;
        }
    }
}
