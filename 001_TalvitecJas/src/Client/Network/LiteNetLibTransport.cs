/*
 * Client network peer over LiteNetLib, built as a state machine. Every public call is forwarded to
 * the current IState (Disconnected, Connecting or Connected), which acts, warns or throws. Connect
 * moves from Disconnected to Connecting, which starts the NetManager and dials the server. The
 * first packet that arrives while connecting is parsed as a ClientConnectedResponse; its
 * name-to-code table becomes the message map used in Connected. Service must be called regularly:
 * it runs PollEvents, which drives the Listener callbacks and collects messages. A peer disconnect
 * or a Disconnect call returns to Disconnected, which stops the NetManager.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Talvitec.Jas.Shared;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services.Network;
using Talvitec.Jas.Shared.Exceptions;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.Network;
using Talvitec.Jas.Shared.Network.Messages;
using Talvitec.Jas.Shared.Network.Serialization;
using Talvitec.Meta.Engine.Core.Commons;
using LiteNetLib;
using LiteNetLib.Utils;
using ConnectionState = Talvitec.Jas.Shared.CoreGameplay.Ecs.Services.Network.ConnectionState;

namespace Talvitec.Jas.Client.Network
{
    public sealed class LiteNetLibTransport : INetworkPeer
    {
        /// <summary>
        /// The single NetManager is shared by all states and reused across reconnects: Connecting
        /// starts it and Disconnected stops it.
        /// </summary>
        private readonly NetManager _netManager;
        /// <summary>
        /// The byte counters here are updated only by ConnectedState's sends and receives.
        /// </summary>
        private readonly ConnectionStatistics _statistics;

        // ReSharper disable once InconsistentNaming
        private static readonly ILog Log = LogManager.CreateLog<LiteNetLibTransport>();
        /// <summary>
        /// Only ChangeState replaces this after construction.
        /// </summary>
        private IState _state;

        public LiteNetLibTransport(ConnectionStatistics statistics)
        {
            _statistics = statistics;
            _netManager = new NetManager(new Listener(this));
            // Assigned directly rather than through ChangeState, so Init does not run and
            // NetManager.Stop is not called at construction.
            _state = new DisconnectedState(this, "initial_state");
        }

        public bool Connected => _state.Connected;

        /// <summary>
        /// Mtu and Ping are None in every state except Connected.
        /// </summary>
        public Maybe<int> Mtu => _state.Mtu;

        public Maybe<int> Ping => _state.Ping;

        public ConnectionState Status => _state.State;

        public void Connect(string address, int port)
        {
            _state.Connect(Ensure.NotBlank(address, nameof(address)), port);
        }

        public void Disconnect(string reason)
        {
            _state.Disconnect(reason);
        }

        /// <summary>
        /// The order matters. PrepareToPoll clears the last batch before PollEvents fills it, and
        /// ReceivedMessages is read from whatever state is current after polling. If the handshake
        /// arrives during this poll, the state becomes Connected, whose Init clears its list, so
        /// the call returns an empty collection. In Connected, the returned list is the state's own
        /// list and is cleared on the next Service call, so callers must use or copy it before
        /// then.
        /// </summary>
        public IReadOnlyCollection<INetworkMessage> Service()
        {
            _state.PrepareToPoll();
            _netManager.PollEvents();
            return _state.ReceivedMessages();
        }

        /// <summary>
        /// All send overloads throw JasException in Disconnected and Connecting; only Connected
        /// puts data on the wire.
        /// </summary>
        public void SendUnreliable<TMessage>(TMessage message) where TMessage : INetworkMessage
        {
            _state.SendUnreliable(message);
        }

        public void SendUnreliable(byte[] buff, int length)
        {
            _state.SendUnreliable(buff, length);
        }

        public void SendReliable<TMessage>(TMessage message) where TMessage : INetworkMessage
        {
            _state.SendReliable(message);
        }

        public void SendReliable(byte[] buff, int length)
        {
            _state.SendReliable(buff, length);
        }

        /// <summary>
        /// The new state is assigned before Init runs, so anything Init sets off already sees the
        /// new state. If Init throws, ChangeState does not undo the assignment itself.
        /// </summary>
        private void ChangeState(IState newState)
        {
            _state = newState;
            // Init can itself call ChangeState. For example, a failing ConnectingState.Init calls
            // Disconnect, so Disconnected becomes current and stops the NetManager before the
            // exception leaves this method.
            _state.Init();
        }

        /// <summary>
        /// Adapts LiteNetLib callbacks to the transport. The callbacks are raised from
        /// _netManager.PollEvents inside Service.
        /// </summary>
        private class Listener : INetEventListener
        {
            private readonly LiteNetLibTransport _transport;

            public Listener(LiteNetLibTransport transport)
            {
                _transport = transport;
            }

            public void OnPeerConnected(NetPeer peer)
            {
                // The connection counts as established only when the server's first packet is
                // parsed in ConnectingState; this callback only checks the state.
                if (_transport.Status != ConnectionState.Connecting)
                    Log.Warn("Unexpected OnPeerConnected was received.");
            }

            public void OnPeerDisconnected(NetPeer peer, DisconnectInfo disconnectInfo)
            {
                // Moves to Disconnected from any current state, with LiteNetLib's disconnect
                // reason as the log text.
                _transport.ChangeState(new DisconnectedState(_transport, disconnectInfo.Reason.ToString()));
            }

            public void OnNetworkError(IPEndPoint endPoint, SocketError socketError)
            {
                Log.Error($"NetworkError (ip={endPoint},error_code={socketError})");
            }

            public void OnNetworkReceive(NetPeer peer, NetPacketReader reader, byte channelNumber,
                DeliveryMethod deliveryMethod)
            {
                // Every packet goes to the current state, whatever its channel or delivery method.
                _transport._state.OnNetworkReceive(peer, reader);
            }

            public void OnNetworkReceiveUnconnected(IPEndPoint remoteEndPoint, NetPacketReader reader,
                UnconnectedMessageType messageType)
            {
                Log.Warn("Unexpected OnNetworkReceiveUnconnected was received.");
            }

            /// <summary>
            /// Latency is not stored; ConnectedState.Ping reads it from the peer on demand.
            /// </summary>
            public void OnNetworkLatencyUpdate(NetPeer peer, int latency)
            {
            }

            public void OnConnectionRequest(ConnectionRequest request)
            {
                Log.Warn("Unexpected OnConnectionRequest was received.");
            }
        }

        /// <summary>
        /// Each state implements the whole INetworkPeer surface plus the hooks the transport
        /// drives, so the outer class only forwards calls.
        /// </summary>
        private interface IState : INetworkPeer
        {
            ConnectionState State { get; }

            /// <summary>
            /// Init method invokes on every state change.
            /// </summary>
            void Init();

            void Connect(string address, int port);

            /// <summary>
            /// Handle received from NetEventListener network packet.
            /// </summary>
            void OnNetworkReceive(NetPeer peer, NetPacketReader reader);

            /// <summary>
            /// Read all received from NetEventListener messages.
            /// </summary>
            IReadOnlyCollection<INetworkMessage> ReceivedMessages();

            /// <summary>
            /// Need invoke in every Service call on real network peer instance.
            /// </summary>
            void PrepareToPoll();
        }

        private sealed class DisconnectedState : IState
        {
            private readonly LiteNetLibTransport _transport;
            /// <summary>
            /// Used only for the log line in Init.
            /// </summary>
            private readonly string _reason;

            public DisconnectedState(LiteNetLibTransport transport, string reason)
            {
                _transport = transport;
                _reason = reason;
            }

            public bool Connected => false;

            public Maybe<int> Mtu => Maybe<int>.None;

            public Maybe<int> Ping => Maybe<int>.None;

            public ConnectionState State => ConnectionState.Disconnected;

            public void Init()
            {
                // Stopping here lets a later Connect start the same NetManager again.
                _transport._netManager.Stop();
                Log.Info($"Client peer was disconnected (reason={_reason})");
            }

            public void Connect(string address, int port)
            {
                // This is the only path into ConnectingState.
                _transport.ChangeState(new ConnectingState(_transport, address, port));
            }

            public void Disconnect(string reason)
            {
                // Only warns; the state stays as it is.
                Log.Warn("Disconnect on already disconnected client.");
            }

            public void SendUnreliable<TMessage>(TMessage message) where TMessage : INetworkMessage
            {
                throw new JasException("Peer disconnected.");
            }

            public void SendUnreliable(byte[] buff, int length)
            {
                throw new JasException("Peer disconnected.");
            }

            public void SendReliable<TMessage>(TMessage message) where TMessage : INetworkMessage
            {
                throw new JasException("Peer disconnected.");
            }

            public void SendReliable(byte[] buff, int length)
            {
                throw new JasException("Peer disconnected.");
            }

            public void PrepareToPoll()
            {
            }

            public IReadOnlyCollection<INetworkMessage> ReceivedMessages()
            {
                return Array.Empty<INetworkMessage>();
            }

            public void OnNetworkReceive(NetPeer peer, NetPacketReader reader)
            {
                Log.Warn("Unexpected NetworkReceive on disconnected peer.");
            }
        }

        private class ConnectingState : IState
        {
            private readonly LiteNetLibTransport _transport;
            private readonly string _address;
            private readonly int _port;
            /// <summary>
            /// Started in the constructor; it measures the time from the start of the attempt to
            /// the handshake, for the connected log line.
            /// </summary>
            private readonly Stopwatch _stopwatch;

            public ConnectingState(LiteNetLibTransport transport, string address, int port)
            {
                _transport = transport;
                _address = address;
                _port = port;
                _stopwatch = Stopwatch.StartNew();
            }

            public bool Connected => false;

            public Maybe<int> Mtu => Maybe<int>.None;

            public Maybe<int> Ping => Maybe<int>.None;

            public ConnectionState State => ConnectionState.Connecting;

            public void Init()
            {
                Log.Info($"Start connecting (address={_address},port={_port})");
                var netManager = _transport._netManager;
                try
                {
                    // A failed Start or Connect is caught below. The transport moves to
                    // Disconnected before the exception is rethrown, so it never stays in
                    // Connecting after a failed start.
                    if (!netManager.Start())
                        throw new JasException("Can't start NetManager with unknown reason.");
                    // ClientConnectionKey.Value is passed as LiteNetLib's connection key for this
                    // request.
                    netManager.Connect(_address, _port, ClientConnectionKey.Value);
                }
                catch (Exception)
                {
                    Disconnect("error_on_start_connect");
                    throw;
                }
            }

            public void Connect(string address, int port)
            {
                // Repeating the same address and port only warns. A different target throws and
                // leaves the current attempt running.
                if (address.Equals(_address) && port.Equals(_port))
                    Log.Warn($"Try to connect when connection already in progress (address={address},port={port})");
                else
                    throw new JasException("Can't connect to other address when connection already in progress.");
            }

            public void Disconnect(string reason)
            {
                _transport.ChangeState(new DisconnectedState(_transport, reason));
            }

            public void SendUnreliable<TMessage>(TMessage message) where TMessage : INetworkMessage
            {
                throw new JasException("Peer not connected yet.");
            }

            public void SendUnreliable(byte[] buff, int length)
            {
                throw new JasException("Peer not connected yet.");
            }

            public void SendReliable<TMessage>(TMessage message) where TMessage : INetworkMessage
            {
                throw new JasException("Peer not connected yet.");
            }

            public void SendReliable(byte[] buff, int length)
            {
                throw new JasException("Peer not connected yet.");
            }

            public void PrepareToPoll()
            {
            }

            public IReadOnlyCollection<INetworkMessage> ReceivedMessages()
            {
                return Array.Empty<INetworkMessage>();
            }

            public void OnNetworkReceive(NetPeer peer, NetPacketReader reader)
            {
                try
                {
                    // Any packet received in this state is treated as the server's handshake
                    // response.
                    var response = ClientConnectedResponse.Get();
                    var deserializer = MemStreamSerializer.GetMemStreamSerializer();
                    var ms = deserializer.Stream;
                    // Copies only the user payload (UserDataSize bytes from UserDataOffset) into
                    // the shared serializer's stream, then rewinds it to position 0 so ReadFrom
                    // reads from the start.
                    ms.Write(reader.RawData, reader.UserDataOffset, reader.UserDataSize);
                    ms.Flush();
                    ms.Position = 0;
                    response.ReadFrom(deserializer);

                    var dict = new Dictionary<string, uint>();
                    foreach (var entry in response.MessageMap)
                    {
                        // Dictionary.Add throws on a duplicate message name, which lands in the
                        // catch below and disconnects.
                        dict.Add(entry.Name, entry.Code);
                    }

                    var readonlyDictionary = new NetworkMessageMap(dict);
                    var state = new ConnectedState(_transport, peer, readonlyDictionary, _address, _port);
                    // ConnectedState.Init runs here: it logs the map and clears its message list,
                    // so the handshake packet is never returned from Service.
                    _transport.ChangeState(state);
                    Log.Info(
                        $"Client peer connected in {_stopwatch.Elapsed} (address={_address},port={_port})");
                }
                catch (Exception e)
                {
                    Log.Error(e, "Unexpected error until connecting to game server.");
                    // A parse failure switches to Disconnected here instead of escaping from
                    // PollEvents.
                    _transport.ChangeState(new DisconnectedState(_transport, "error_on_parse_response"));
                }
            }
        }

        private sealed class ConnectedState : IState
        {
            private readonly string _address;
            private readonly int _port;
            private readonly LiteNetLibTransport _transport;
            private readonly NetPeer _peer;
            private readonly NetworkMessageMap _messageMap;
            private readonly NetworkMessageFactory _messageFactory;
            private readonly List<INetworkMessage> _receivedMessages;
            /// <summary>
            /// A scratch buffer of 65536 bytes, reused by every Send. A frame longer than that
            /// makes Array.Copy throw ArgumentException before anything is sent.
            /// </summary>
            private readonly byte[] _buf = new byte[65536];

            public ConnectedState(LiteNetLibTransport transport, NetPeer peer, NetworkMessageMap messageMap,
                string address, int port)
            {
                _transport = transport;
                _peer = peer;
                _messageMap = messageMap;
                _messageFactory = NetworkMessageFactory.Create(messageMap);
                _address = address;
                _port = port;
                _receivedMessages = new List<INetworkMessage>();
            }

            public bool Connected => true;

            public Maybe<int> Mtu => Maybe<int>.Some(_peer.Mtu);

            public Maybe<int> Ping => Maybe<int>.Some(_peer.Ping);

            public ConnectionState State => ConnectionState.Connected;

            public void Init()
            {
                DumpKnownNetworkMessages();
                // Starts with an empty message list so nothing from before the handshake is
                // reported.
                PrepareToPoll();
            }

            public void Connect(string address, int port)
            {
                // Same rule as in Connecting: the same target only warns, and a different one
                // throws.
                if (address.Equals(_address) && port.Equals(_port))
                    Log.Warn($"Try to connect when peer already connected (address={address},port={port})");
                else
                    throw new JasException("Can't connect to other address when peer already connected.");
            }

            public void Disconnect(string reason)
            {
                _transport.ChangeState(new DisconnectedState(_transport, reason));
            }

            public void SendUnreliable<TMessage>(TMessage message) where TMessage : INetworkMessage
            {
                Send(message, DeliveryMethod.Unreliable);
            }

            public void SendUnreliable(byte[] buff, int length)
            {
                // The raw-byte overloads send buff[0..length) unchanged, with no message code
                // prefix, and count length bytes.
                _peer.Send(buff, 0, length, DeliveryMethod.Unreliable);
                _transport._statistics.IncSendUnreliableBytes(length);
            }

            public void SendReliable<TMessage>(TMessage message) where TMessage : INetworkMessage
            {
                Send(message, DeliveryMethod.ReliableOrdered);
            }

            public void SendReliable(byte[] buff, int length)
            {
                _peer.Send(buff, 0, length, DeliveryMethod.ReliableOrdered);
                _transport._statistics.IncSendReliableBytes(length);
            }

            public void PrepareToPoll()
            {
                // Called by Service before each poll and once from Init.
                _receivedMessages.Clear();
            }

            public void OnNetworkReceive(NetPeer peer, NetPacketReader reader)
            {
                var deserializer = MemStreamSerializer.GetMemStreamSerializer();
                var ms = deserializer.Stream;
                var bytesLength = reader.UserDataSize;
                ms.Write(reader.RawData, reader.UserDataOffset, bytesLength);
                ms.Flush();
                ms.Position = 0;
                // The factory reads the message from the rewound stream; each packet yields
                // exactly one message.
                var message = _messageFactory.CreateMessage(deserializer);
                _receivedMessages.Add(message);
                // Counts only the user payload bytes, not LiteNetLib's header.
                _transport._statistics.IncReceivedBytes(bytesLength);
            }

            public IReadOnlyCollection<INetworkMessage> ReceivedMessages()
            {
                // Returns the live list, not a copy.
                return _receivedMessages;
            }

            /// <summary>
            /// Frame layout: a ushort message code, then the message body. Example: for a message
            /// mapped to code 7 whose WriteTo emits 10 bytes, length is 2 + 10 = 12.
            /// </summary>
            private void Send(INetworkMessage message, DeliveryMethod deliveryMethod)
            {
                var code = _messageMap.GetMessageCode(message.GetType());
                var serializer = MemStreamSerializer.GetMemStreamSerializer();
                // Codes come from the handshake as uint but are written as 16 bits.
                serializer.WriteUShort((ushort) code);
                message.WriteTo(serializer);
                serializer.Writer.Flush();
                var length = (int) serializer.Stream.Length;
                Array.Copy(serializer.ByteBuffer, _buf, length);
                _peer.Send(_buf, 0, length, deliveryMethod);
                // Only Unreliable counts as unreliable; ReliableOrdered goes to the reliable
                // counter.
                if (deliveryMethod == DeliveryMethod.Unreliable)
                    _transport._statistics.IncSendUnreliableBytes(length);
                else
                    _transport._statistics.IncSendReliableBytes(length);
            }

            private void DumpKnownNetworkMessages()
            {
                // Skips building the string entirely when debug logging is off.
                if (!Log.IsDebugEnabled())
                    return;

                var builder = new System.Text.StringBuilder();
                builder.Append("Available network messages:");
                foreach (var kv in _messageMap.OrderBy(kv => kv.Value))
                {
                    // Entries are sorted by code, and "00" pads each code to at least two digits,
                    // so code 7 with name Move prints as "07: Move".
                    builder.AppendLine().Append($"{kv.Value:00}: {kv.Key}");
                }

                Log.Debug(builder.ToString());
            }
        }
    }
}
