/*
 * Idle state entered after a disconnect or a failed connect. It keeps the options needed to
 * reconnect and the reason it was entered. Connect starts a fresh connecting attempt, Disconnect
 * does nothing, and Send releases the buffer and throws.
 */
using System;
using System.Threading.Tasks;
using Talvitec.Meta.Engine.Commons;

namespace Talvitec.Meta.Engine.Transport.Fsm
{
    public class GatewayTransportDisconnected : IGatewayTransportState
    {
        private readonly IGatewayTransportFsm _fsm;
        private readonly GatewayTransportOptions _connectionOptions;
        private readonly IGatewayTransportCallback _callback;
        private readonly BufferPool _bufferPool;
        
        public readonly string DisconnectReason;

        public GatewayTransportDisconnected(IGatewayTransportFsm fsm, GatewayTransportOptions connectionOptions, IGatewayTransportCallback callback, BufferPool bufferPool, string disconnectReason)
        {
            _fsm = fsm;
            _connectionOptions = connectionOptions;
            _callback = callback;
            _bufferPool = bufferPool;
            DisconnectReason = disconnectReason;
        }

        public bool Connected => false;

        public Task Connect()
        {
            var state = new GatewayTransportConnecting(_fsm, _connectionOptions, _callback, _bufferPool);
            _fsm.SetState(state);
            state.Start();
            // The returned task completes when that attempt connects, fails or is cancelled.
            return state.Connect();
        }

        public void Disconnect(string reason)
        {
        }

        public void Send(ArraySegment<byte> messageBytes)
        {
            _bufferPool.Return(messageBytes.Array);
            
            throw new MetaEngineException("Can't send message. Client disconnected.");
        }
    }
}
