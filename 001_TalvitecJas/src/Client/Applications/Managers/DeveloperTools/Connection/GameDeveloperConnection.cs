/*
 * Wraps another client-to-server connection and forwards every call to it, adding a developer
 * switch that cuts traffic. BlockNetworkActivity disconnects the inner connection and sets a flag.
 * While the flag is set, EstablishConnection and both send methods do nothing and Service returns
 * an empty collection. Disconnect, Dispose and the status properties always pass straight through.
 * ResumeNetworkActivity only clears the flag, so reconnecting waits for the next
 * EstablishConnection call.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services.Network;
using Talvitec.Jas.Shared.Network;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Client.Applications.Managers.DeveloperTools.Connection
{
    public class GameDeveloperConnection : IClientToServerConnection
    {
        private readonly IClientToServerConnection _connection;
        /// <summary>
        /// Set by BlockNetworkActivity and cleared by ResumeNetworkActivity; EstablishConnection,
        /// Service and both send methods check it.
        /// </summary>
        private bool _blockNetworkActivity;

        public GameDeveloperConnection(IClientToServerConnection connection)
        {
            _connection = connection;
        }

        public string Address => _connection.Address;
        public ConnectionState ConnectionState => _connection.ConnectionState;
        public ConnectionStatistics ConnectionStatistics => _connection.ConnectionStatistics;
        public Maybe<int> Mtu => _connection.Mtu;
        public Maybe<int> Ping => _connection.Ping;

        public void BlockNetworkActivity()
        {
            if (_blockNetworkActivity)
            {
                return;
            }

            // Service is pumped once on the inner connection right after the disconnect, before
            // the flag turns Service into a no-op, and any messages it returns are dropped. A
            // second call while blocked returns early and does not disconnect again.
            _connection.Disconnect("GameDeveloperConsoleRequest");
            _connection.Service();
            _blockNetworkActivity = true;
        }

        public void ResumeNetworkActivity()
        {
            _blockNetworkActivity = false;
        }

        public void EstablishConnection()
        {
            if (_blockNetworkActivity)
            {
                return;
            }
            
            _connection.EstablishConnection();
        }

        public void Disconnect(string reason)
        {
            _connection.Disconnect(reason);
        }

        public IReadOnlyCollection<INetworkMessage> Service()
        {
            if (_blockNetworkActivity)
            {
                return Array.Empty<INetworkMessage>();
            }

            return _connection.Service();
        }

        public void SendReliable<TMessage>(TMessage message) where TMessage : INetworkMessage
        {
            if (_blockNetworkActivity)
            {
                return;
            }

            _connection.SendReliable(message);
        }

        public void SendUnreliable<TMessage>(TMessage message) where TMessage : INetworkMessage
        {
            if (_blockNetworkActivity)
            {
                return;
            }

            _connection.SendUnreliable(message);
        }

        public void Dispose()
        {
            _connection.Dispose();
        }
    }
}
