/*
 * Makes a single TCP connect attempt on a background thread and resolves the task returned by
 * Connect with the outcome. On success it installs a connected state and completes the task. On
 * failure it reports the error, installs a disconnected state and faults the task. Disconnect and
 * the connecting thread share a lock and a flag, so whichever reaches the lock first decides the
 * next state and the other backs off.
 */
using System;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Talvitec.Meta.Engine.Commons;

namespace Talvitec.Meta.Engine.Transport.Fsm
{
    public class GatewayTransportConnecting : IGatewayTransportState
    {
        private static readonly ILog Log = LogManager.Create<GatewayTransportConnecting>();

        private readonly IGatewayTransportFsm _fsm;
        private readonly TaskCompletionSource<bool> _completion;

        private readonly GatewayTransportOptions _options;
        private readonly IGatewayTransportCallback _callback;
        private readonly BufferPool _bufferPool;
        
        private bool _disconnectRequested;
        private readonly object _syncRoot = new object();

        public GatewayTransportConnecting(IGatewayTransportFsm fsm, GatewayTransportOptions options, IGatewayTransportCallback callback, BufferPool bufferPool)
        {
            _fsm = fsm;
            _completion = new TaskCompletionSource<bool>();
            _options = options;
            _callback = callback;
            _bufferPool = bufferPool;
        }

        // Started once the fsm holds this state, so that a quick connection is not overwritten by it.
        public void Start()
        {
            new Thread(ConnectionLoop) {Name = "gw-client-connecting", IsBackground = true}.Start(this);
        }
        
        public bool Connected => false;

        public Task Connect()
        {
            return _completion.Task;
        }

        public void Disconnect(string reason)
        {
            lock (_syncRoot)
            {
                // Once the task has finished, the connecting thread has already set the next
                // state, so a late Disconnect must not replace it.
                if (_completion.Task.IsCompleted || _completion.Task.IsFaulted)
                {
                    return;
                }

                _fsm.SetState(new GatewayTransportDisconnected(_fsm, _options, _callback, _bufferPool, reason));
                _disconnectRequested = true;
                // Callers awaiting Connect see the task end as cancelled.
                _completion.TrySetCanceled();
            }
        }

        public void Send(ArraySegment<byte> messageBytes)
        {
            // The buffer is released before throwing, so the caller's buffer is consumed whether
            // or not the send succeeds.
            _bufferPool.Return(messageBytes.Array);
            
            throw new MetaEngineException("Can't send message. Client disconnected.");
        }

        private static void ConnectionLoop(object state)
        {
            var connecting = (GatewayTransportConnecting) state;

            var fsm = connecting._fsm;
            var options = connecting._options;
            var callback = connecting._callback;
            var bufferPool = connecting._bufferPool;
            
            var connection = new TcpClient();
            try
            {
                // Blocks this thread until the socket connects or the attempt fails.
                connection.Connect(options.Host, options.Port);
                
                lock (connecting._syncRoot)
                {
                    // A Disconnect that reached the lock first has already installed the
                    // disconnected state, so this result is dropped.
                    if (connecting._disconnectRequested)
                    {
                        return;
                    }

                    // The state is installed before the task completes, so code that continues
                    // after awaiting Connect already sees Connected as true.
                    fsm.SetState(new GatewayTransportConnected(fsm, connection, options, callback, bufferPool));
                    connecting._completion.SetResult(true);
                }
            }
            catch (Exception e)
            {
                Log.E($"Unexpected error on connecting:{Environment.NewLine}{e}");
                callback.OnError(e);
                
                lock (connecting._syncRoot)
                {
                    if (connecting._disconnectRequested)
                    {
                        return;
                    }

                    fsm.SetState(new GatewayTransportDisconnected(fsm, options, callback, bufferPool, $"Error: {e.Message}"));
                    connecting._completion.SetException(e);
                }
                connection.Dispose();
            }
        }
    }
}
