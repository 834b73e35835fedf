/*
 * Sends one message to many actors. The message is serialized once as a ushort message code from
 * the map followed by the message body, and the same bytes are handed to the peer of each
 * recipient. The two methods differ only in using the reliable or the unreliable send.
 */
using System.Collections.Generic;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Entities;
using Talvitec.Jas.Shared.Network;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Network
{
    public static class NetworkUtils
    {
        /// <summary>
        /// Recipients are enumerated only after serialization, so an empty sequence still
        /// serializes the message but sends nothing.
        /// </summary>
        public static void SendToPeersReliable<TMessage>(NetworkMessageMap messageMap, TMessage message, IEnumerable<SrvActor> recipients)
            where TMessage : INetworkMessage
        {
            var messageType = typeof(TMessage);
            var messageCode = messageMap.GetMessageCode(messageType);

            var messageSerializer = MemStreamSerializer.GetMemStreamSerializer();
            messageSerializer.WriteUShort((ushort)messageCode);
            message.WriteTo(messageSerializer);
            messageSerializer.Writer.Flush();
            // The flushed stream length is passed along with the buffer, so each send uses only
            // the bytes written.
            var messageServerLength = (int) messageSerializer.Stream.Length;

            foreach (var peer in recipients)
            {
                // Recipients without a peer are skipped silently.
                if (peer.TryGetPeer(out var networkPeer))
                {
                    networkPeer.SendReliable(messageSerializer.ByteBuffer, messageServerLength);
                }
            }
        }
        
        public static void SendToPeersUnreliable<TMessage>(
            NetworkMessageMap messageMap, TMessage message, IEnumerable<SrvActor> recipients)
            where TMessage : INetworkMessage
        {
            var messageType = typeof(TMessage);
            var messageCode = messageMap.GetMessageCode(messageType);

            var messageSerializer = MemStreamSerializer.GetMemStreamSerializer();
            messageSerializer.WriteUShort((ushort)messageCode);
            message.WriteTo(messageSerializer);
            messageSerializer.Writer.Flush();
            var messageServerLength = (int) messageSerializer.Stream.Length;

            foreach (var peer in recipients)
            {
                if (peer.TryGetPeer(out var networkPeer))
                {
                    networkPeer.SendUnreliable(messageSerializer.ByteBuffer, messageServerLength);
                }
            }
        }
    }
}
