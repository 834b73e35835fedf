/*
 * Server network service that forwards reliable and unreliable sends to NetworkUtils. It always
 * uses the message map given at construction, which resolves each message type to its wire code.
 */
using System.Collections.Generic;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Entities;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services.Network;
using Talvitec.Jas.Shared.Network;

namespace Talvitec.Jas.Shared.CoreGameplay.Network
{
    public sealed class SrvNetworkService : ISrvNetworkService
    {
        private readonly NetworkMessageMap _messageMap;
        
        public SrvNetworkService(NetworkMessageMap messageMap)
        {
            _messageMap = messageMap;
        }

        /// <summary>
        /// Every recipient receives identical bytes, since the message is serialized once per call.
        /// </summary>
        public void SendReliable<TMessage>(TMessage message, IEnumerable<SrvActor> recipients) where TMessage : INetworkMessage
        {
            NetworkUtils.SendToPeersReliable(_messageMap, message, recipients);
        }

        public void SendUnreliable<TMessage>(TMessage message, IEnumerable<SrvActor> recipients) where TMessage : INetworkMessage
        {
            NetworkUtils.SendToPeersUnreliable(_messageMap, message, recipients);
        }
    }
}
