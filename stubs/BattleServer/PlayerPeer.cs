// Stands in for the game server's end of one client connection: a LiteNetLib peer as a room sees it,
// bound to its game and player by the client's join request.
using LiteNetLib;
using Talvitec.Jas.Shared.CoreGameplay.Rooms;
using Talvitec.Jas.Shared.Model;
using Talvitec.Jas.Shared.Network;
using Talvitec.Jas.Shared.Network.Serialization;
using Talvitec.Meta.Engine.Core.Commons;
using GameId = Talvitec.Jas.Shared.Model.GameId;

namespace BattleServer
{
    public sealed class PlayerPeer : IRoomPlayerPeer
    {
        private readonly NetPeer _peer;
        private readonly NetworkMessageMap _messageMap;

        public PlayerPeer(NetPeer peer, NetworkMessageMap messageMap)
        {
            _peer = peer;
            _messageMap = messageMap;
        }

        public string Address => _peer.ToString();

        public Maybe<NetworkPeerGameBinding> Binding { get; private set; } = Maybe<NetworkPeerGameBinding>.None;

        public bool Connected => _peer.ConnectionState == LiteNetLib.ConnectionState.Connected;

        public Maybe<int> Mtu => Maybe.Some(_peer.Mtu);

        public Maybe<int> Ping => Maybe.Some(_peer.Ping);

        /// <summary>
        /// A peer is bound once: a later join for another game or player is refused.
        /// </summary>
        public bool TryBind(GameId gameId, PlayerId playerId)
        {
            if (Binding.TryGet(out var binding))
                return binding.GameId == gameId && binding.PlayerId == playerId;

            Binding = Maybe.Some(new NetworkPeerGameBinding(gameId, playerId));
            return true;
        }

        public void Disconnect(string reason)
        {
            _peer.Disconnect();
        }

        public void SendUnreliable<TMessage>(TMessage message) where TMessage : INetworkMessage
        {
            Send(message, DeliveryMethod.Unreliable);
        }

        public void SendUnreliable(byte[] buff, int length)
        {
            _peer.Send(buff, 0, length, DeliveryMethod.Unreliable);
        }

        public void SendReliable<TMessage>(TMessage message) where TMessage : INetworkMessage
        {
            Send(message, DeliveryMethod.ReliableOrdered);
        }

        public void SendReliable(byte[] buff, int length)
        {
            _peer.Send(buff, 0, length, DeliveryMethod.ReliableOrdered);
        }

        /// <summary>
        /// The framing the client reads: the message's code in the map sent on connect, then its body.
        /// </summary>
        private void Send<TMessage>(TMessage message, DeliveryMethod deliveryMethod) where TMessage : INetworkMessage
        {
            var serializer = MemStreamSerializer.GetMemStreamSerializer();
            serializer.WriteUShort((ushort)_messageMap.GetMessageCode(message.GetType()));
            message.WriteTo(serializer);
            serializer.Writer.Flush();
            _peer.Send(serializer.ByteBuffer, 0, (int)serializer.Stream.Length, deliveryMethod);
        }
    }
}
