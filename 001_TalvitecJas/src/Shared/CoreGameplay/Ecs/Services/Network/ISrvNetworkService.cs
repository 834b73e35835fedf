using System.Collections.Generic;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Entities;
using Talvitec.Jas.Shared.Network;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Services.Network
{
    /// <summary>
    /// Sends a message from the server to the peers of the given actors, reliably or not.
    /// </summary>
    public interface ISrvNetworkService
    {
        void SendReliable<TMessage>(TMessage message, IEnumerable<SrvActor> recipients) where TMessage : INetworkMessage;

        void SendUnreliable<TMessage>(TMessage message, IEnumerable<SrvActor> recipients) where TMessage : INetworkMessage;
    }
}
