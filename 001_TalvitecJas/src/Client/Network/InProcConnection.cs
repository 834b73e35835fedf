/*
 * Connects the client to a Room in the same process by acting both as the client's connection to
 * the server and as the room's peer for this player. Messages the client sends are cloned into an
 * outbound list. Service hands that list to the room, runs one room step, and returns what the
 * room sent back. Full state snapshots from the room go through a composer and a shadow copy of
 * server state, so the client receives the delta message rather than the full state. The room
 * timer starts at construction, while the Connected flag only follows EstablishConnection and
 * Disconnect.
 */
using System.Collections.Generic;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DeltaCompression;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services.Network;
using Talvitec.Jas.Shared.CoreGameplay.Network;
using Talvitec.Jas.Shared.CoreGameplay.Rooms;
using Talvitec.Jas.Shared.Model;
using Talvitec.Jas.Shared.Network;
using Talvitec.Jas.Shared.Network.Messages;
using Talvitec.Jas.Shared.Network.Serialization;
using Talvitec.Meta.Engine.Core.Commons;
using GameId = Talvitec.Jas.Shared.Model.GameId;

namespace Talvitec.Jas.Client.Network
{
    public class InProcConnection : IClientToServerConnection, IRoomPlayerPeer
    {
        /// <summary>
        /// Reported through Mtu. Both Mtu and Ping are constants here, since nothing measures a
        /// link.
        /// </summary>
        private const int NetMtu = 1024;
        private readonly NetworkMessageFactory _messageFactory;
        private readonly Room _room;

        /// <summary>
        /// Filled by the client-side send methods and drained into the room at the start of each
        /// Service call.
        /// </summary>
        private readonly List<INetworkMessage> _messagesToServer = new List<INetworkMessage>();

        /// <summary>
        /// Filled by the room through the INetworkPeer send methods. The same list instance is
        /// returned from Service, so its contents stay valid only until the next Service call.
        /// </summary>
        private readonly List<INetworkMessage> _messagesToClient = new List<INetworkMessage>();

        /// <summary>
        /// Keeps the last composed server state, so UpdateWith can turn each new full state into a
        /// delta.
        /// </summary>
        private readonly ShadowServerState _serverState = new ShadowServerState();

        /// <summary>
        /// Collects NetSyncState messages until Add yields a composed state.
        /// </summary>
        private readonly NetSyncStateComposer _stateComposer = new NetSyncStateComposer();

        public string Address => "InProc";
        
        public bool Connected => ConnectionState == ConnectionState.Connected;
        public Maybe<int> Mtu => Maybe.Some(NetMtu);
        public Maybe<int> Ping => Maybe.Some(5);
        public ConnectionState ConnectionState { get; private set; }
        public ConnectionStatistics ConnectionStatistics { get; }

        public InProcConnection(GameId gameId, PlayerId playerId, Room room, NetworkMessageMap messageMap)
        {
            _room = room;
            _room.StartRoomTimer();
            _messageFactory = NetworkMessageFactory.Create(messageMap);
            ConnectionState = ConnectionState.Disconnected;
            ConnectionStatistics = new ConnectionStatistics();
            Binding = Maybe.Some(new NetworkPeerGameBinding(gameId, playerId));
        }

        public Maybe<NetworkPeerGameBinding> Binding { get; }

        public void EstablishConnection()
        {
            ConnectionState = ConnectionState.Connected;
        }

        public void Disconnect(string reason)
        {
            ConnectionState = ConnectionState.Disconnected;
        }

        public IReadOnlyCollection<INetworkMessage> Service()
        {
            // Anything the room sent between calls is discarded here, as is the collection
            // returned last time. Callers must consume the result before calling Service again.
            _messagesToClient.Clear();
            foreach (var message in _messagesToServer)
            {
                _room.Handle(this, message);
            }

            _messagesToServer.Clear();
            
            // Runs after the inbound messages are handled, so whatever the room sends in this step
            // lands in _messagesToClient for the loop below.
            _room.Service();
            
            // An index loop is used because entries are replaced or removed in place. After
            // RemoveAt(2) in a list of four, the old element 3 moves to index 2, and i-- makes the
            // next pass revisit index 2.
            for (var i = 0; i < _messagesToClient.Count; i++)
            {
                var message = _messagesToClient[i];
                if (message is NetSyncState state)
                {
                    if (_stateComposer.Add(state).TryGet(out var composed))
                    {
                        // When UpdateWith yields a delta, it takes the snapshot's slot, and the
                        // snapshot and the composed state are recycled. When it yields nothing,
                        // the snapshot is dropped.
                        if (_serverState.UpdateWith(composed).TryGet(out var delta))
                        {
                            _messagesToClient[i] = delta;
                            state.Recycle();
                            composed.Recycle();
                        }
                        else
                        {
                            message.Recycle();
                            _messagesToClient.RemoveAt(i);
                            i--;
                        }
                    }
                    else
                    {
                        // Until the composer has a composed state, the snapshot is recycled and
                        // removed, so the client never receives it directly.
                        message.Recycle();
                        _messagesToClient.RemoveAt(i);
                        i--;
                    }
                }
            }
            
            return _messagesToClient;
        }

        public void Dispose()
        {
            
        }

        /// <summary>
        /// The room sees this peer as "in_proc", while the client-facing Address property reports
        /// "InProc".
        /// </summary>
        string IRoomPlayerPeer.Address => "in_proc";

        void IClientToServerConnection.SendReliable<TMessage>(TMessage message)
        {
            // The queued copy is a clone, so the caller's instance is not the one handed to the
            // room.
            _messagesToServer.Add(message.Clone());
        }

        void IClientToServerConnection.SendUnreliable<TMessage>(TMessage message)
        {
            _messagesToServer.Add(message.Clone());
        }

        void INetworkPeer.SendUnreliable<TMessage>(TMessage message)
        {
            _messagesToClient.Add(message.Clone());
        }

        void INetworkPeer.SendUnreliable(byte[] buff, int length)
        {
            // The raw bytes are written to a memory stream, rewound to position 0 and deserialized
            // by the message factory, so the client gets a message object just as with the generic
            // overload.
            var serializer = new MemStreamSerializer();
            serializer.Stream.Write(buff, 0, length);
            serializer.Stream.Flush();
            serializer.Stream.Position = 0;
            var message = _messageFactory.CreateMessage(serializer);
            _messagesToClient.Add(message);
        }

        void INetworkPeer.SendReliable<TMessage>(TMessage message)
        {
            _messagesToClient.Add(message.Clone());
        }

        /// <summary>
        /// Identical to the unreliable byte overload, because in-process delivery has no
        /// reliability distinction.
        /// </summary>
        void INetworkPeer.SendReliable(byte[] buff, int length)
        {
            var serializer = new MemStreamSerializer();
            serializer.Stream.Write(buff, 0, length);
            serializer.Stream.Flush();
            serializer.Stream.Position = 0;
            var message = _messageFactory.CreateMessage(serializer);
            _messagesToClient.Add(message);
        }

        /// <summary>
        /// Any game and player binding is accepted.
        /// </summary>
        bool IRoomPlayerPeer.TryBind(GameId gameId, PlayerId playerId)
        {
            return true;
        }
    }
}
