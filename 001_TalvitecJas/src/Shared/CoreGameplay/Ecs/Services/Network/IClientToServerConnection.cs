using System;
using System.Collections.Generic;
using Talvitec.Jas.Shared.Network;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Services.Network
{
    /// <summary>
    /// The client's connection to the game server: connect, send messages, and collect the
    /// received ones on each Service call.
    /// </summary>
    public interface IClientToServerConnection : IDisposable
    {
        string Address { get; }

        ConnectionState ConnectionState { get; }

        ConnectionStatistics ConnectionStatistics { get; }

        Maybe<int> Mtu { get; }

        Maybe<int> Ping { get; }

        void EstablishConnection();

        void Disconnect(string reason);

        /// <summary>
        /// The messages received since the last call. The collection may be reused by the next
        /// call, so it must be read before calling again.
        /// </summary>
        IReadOnlyCollection<INetworkMessage> Service();

        void SendReliable<TMessage>(TMessage message) where TMessage : INetworkMessage;

        void SendUnreliable<TMessage>(TMessage message) where TMessage : INetworkMessage;
    }
}
