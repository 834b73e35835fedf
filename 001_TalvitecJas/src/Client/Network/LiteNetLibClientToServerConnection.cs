/*
 * Runs a network client on its own background thread and passes messages between that thread and
 * the game thread through concurrent queues. Calls from the game thread only enqueue commands, and
 * each send carries a clone of the message. Every 10 ms or so the worker drains the commands,
 * drives the transport, and queues received messages for the game thread, turning state snapshots
 * into deltas through a composer and a shadow server state. Pooled messages travel back across the
 * queues, so each one is recycled on the thread that cloned it. Dispose only sets a flag, and the
 * worker disconnects the transport once its loop sees it.
 */
using Talvitec.Jas.Shared.Network.Messages;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DeltaCompression;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services.Network;
using Talvitec.Jas.Shared.CoreGameplay.Network;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.Network;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Client.Network
{
    public partial class LiteNetLibClientToServerConnection : IClientToServerConnection, IDisposable
    {
        private static readonly ILog Log = LogManager.CreateLog<LiteNetLibClientToServerConnection>();
        
        /// <summary>
        /// Shared by all instances and incremented atomically, so each worker thread gets a
        /// distinct name.
        /// </summary>
        private static int _connectionNumber;

        private readonly LiteNetLibTransport _transport;
        private readonly string _address;
        private readonly int _port;

        private readonly ConnectionStatistics _statistics;

        /// <summary>
        /// Game-thread requests for the worker, which processes them in the order they were
        /// enqueued.
        /// </summary>
        private readonly ConcurrentQueue<IInternalCommand> _commands = new ConcurrentQueue<IInternalCommand>();

        /// <summary>
        /// Messages the worker has finished sending. The game thread recycles them at the start of
        /// its next send call.
        /// </summary>
        private readonly ConcurrentQueue<INetworkMessage> _returnToGameTread =
            new ConcurrentQueue<INetworkMessage>();

        /// <summary>
        /// Originals of received messages already handed out by Service. The worker recycles them
        /// at the start of its next iteration.
        /// </summary>
        private readonly ConcurrentQueue<INetworkMessage> _returnToGameConnectionThread =
            new ConcurrentQueue<INetworkMessage>();

        /// <summary>
        /// Messages the worker produced, waiting for the game thread's next Service call.
        /// </summary>
        private readonly ConcurrentQueue<INetworkMessage> _receivedMessages = new ConcurrentQueue<INetworkMessage>();

        /// <summary>
        /// Reused across Service calls, so the returned collection is only valid until Service is
        /// called again.
        /// </summary>
        private readonly List<INetworkMessage> _reusableReceivedMessages = new List<INetworkMessage>();

        private readonly ShadowServerState _serverState = new ShadowServerState();

        private readonly NetSyncStateComposer _stateComposer = new NetSyncStateComposer();

        /// <summary>
        /// Volatile, so the worker thread sees the flag that Dispose sets on another thread.
        /// </summary>
        private volatile bool _disposed;

        public LiteNetLibClientToServerConnection(string address, int port)
        {
            _address = address;
            _port = port;

            _statistics = new ConnectionStatistics();
            _transport = new LiteNetLibTransport(_statistics);

            var number = Interlocked.Increment(ref _connectionNumber);
            // The worker starts inside the constructor with this instance as its argument. It is a
            // background thread, so it does not keep the process alive.
            new Thread(Loop)
            {
                Name = $"game_net_trasnport_{number}",
                Priority = ThreadPriority.AboveNormal,
                IsBackground = true
            }.Start(this);

            Log.Info($"Client to server connection created (address={_address},port={port})");
        }

        public string Address => $"{_address}:{_port}";

        public ConnectionState ConnectionState => _transport.Status;

        public ConnectionStatistics ConnectionStatistics => _statistics;
        public Maybe<int> Mtu => _transport.Mtu;
        public Maybe<int> Ping => _transport.Ping;

        public void EstablishConnection()
        {
            _commands.Enqueue(new ConnectCommand());
        }

        public void Disconnect(string reason)
        {
            _commands.Enqueue(new DisconnectCommand(reason));
        }

        public void SendReliable<TMessage>(TMessage message) where TMessage : INetworkMessage
        {
            // Sent messages from earlier calls are recycled here on the game thread before the new
            // clone is queued.
            ReturnsMessagesToGameThread();
            _commands.Enqueue(new SendCommand(message.Clone(), true));
        }

        public void SendUnreliable<TMessage>(TMessage message) where TMessage : INetworkMessage
        {
            ReturnsMessagesToGameThread();
            _commands.Enqueue(new SendCommand(message.Clone(), false));
        }

        private void ReturnsMessagesToGameThread()
        {
            while (_returnToGameTread.TryDequeue(out var message))
            {
                message.Recycle();
            }
        }

        public IReadOnlyCollection<INetworkMessage> Service()
        {
            _reusableReceivedMessages.Clear();
            while (_receivedMessages.TryDequeue(out var message))
            {
                // The caller gets a game-thread clone, and the original goes back to the worker to
                // be recycled there.
                _reusableReceivedMessages.Add(message.Clone());
                _returnToGameConnectionThread.Enqueue(message);
            }

            return _reusableReceivedMessages;
        }

        public void Dispose()
        {
            // This does not stop the thread at once. The loop notices the flag after its current
            // iteration and 10 ms sleep, then disconnects the transport.
            _disposed = true;
            Log.Info($"Client to server connection disposed (address={_address},port={_port})");
        }

        private static void Loop(object connectionObject)
        {
            var connection = (LiteNetLibClientToServerConnection)connectionObject;
            Log.Info($"Client to server connection loop started (address={connection._address}," +
                     $"port={connection._port})");
            while (!connection._disposed)
            {
                LoopIteration(connection);
                // The sleep caps the worker at roughly 100 iterations per second, which bounds how
                // quickly commands and incoming messages are handled.
                Thread.Sleep(10);
            }

            connection._transport.Disconnect($"Client to server connection disposed (address={connection._address}," +
                                             $"port={connection._port})");
            Log.Info($"Client to server connection loop stopped (address={connection._address}," +
                     $"port={connection._port})");
        }

        private static void LoopIteration(LiteNetLibClientToServerConnection connection)
        {
            var composer = connection._stateComposer;
            var transport = connection._transport;
            var commands = connection._commands;
            // Originals released by Service are recycled first, on the thread that created them.
            while (connection._returnToGameConnectionThread.TryDequeue(out var message))
            {
                message.Recycle();
            }
            // All queued commands run before incoming traffic is serviced, so a Connect or a send
            // queued before this iteration takes effect in this iteration.
            while (commands.TryDequeue(out var command))
            {
                if (command is ConnectCommand)
                {
                    transport.Connect(connection._address, connection._port);
                }
                else if (command is DisconnectCommand disconnectCommand)
                {
                    transport.Disconnect(disconnectCommand.Reason);
                }
                else if (command is SendCommand sendCommand)
                {
                    // Send errors are logged, so one failing send does not end the worker loop or
                    // skip the remaining commands.
                    try
                    {
                        if (sendCommand.IsReliable)
                        {
                            transport.SendReliable(sendCommand.Message);
                        }
                        else
                        {
                            transport.SendUnreliable(sendCommand.Message);
                        }

                        connection._returnToGameTread.Enqueue(sendCommand.Message);
                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception, "An error occured in send command");
                    }
                }
            }

            // Each received message is cloned onto the received queue, and the transport's
            // instance is recycled here on the worker thread.
            foreach (var message in transport.Service())
            {
                if (message is NetSyncState state)
                {
                    // Snapshots feed the composer, and the original snapshot is recycled whether
                    // or not a composed state is produced.
                    if (composer.Add(state).TryGet(out var composed))
                    {
                        // Only a delta from the shadow state is queued. When UpdateWith yields
                        // nothing, the game thread receives nothing for this snapshot.
                        if (connection._serverState.UpdateWith(composed).TryGet(out var delta))
                        {
                            connection._receivedMessages.Enqueue((INetworkMessage) delta.Clone());
                            delta.Recycle();
                            composed.Recycle();
                        }

                        message.Recycle();
                    }
                    else
                    {
                        message.Recycle();
                    }
                }
                else
                {
                    connection._receivedMessages.Enqueue(message.Clone());
                    message.Recycle();
                }
            }
        }

        /// <summary>
        /// Marker command that makes the worker call transport.Connect with the stored address and
        /// port.
        /// </summary>
        private class ConnectCommand : IInternalCommand
        {
        }

        private class DisconnectCommand : IInternalCommand
        {
            public readonly string Reason;

            public DisconnectCommand(string reason)
            {
                Reason = reason;
            }
        }

        /// <summary>
        /// Carries the cloned message and whether to send it reliably or unreliably.
        /// </summary>
        private class SendCommand : IInternalCommand
        {
            public readonly INetworkMessage Message;
            public readonly bool IsReliable;

            public SendCommand(INetworkMessage message, bool isReliable)
            {
                Message = message;
                IsReliable = isReliable;
            }
        }
    }
}
