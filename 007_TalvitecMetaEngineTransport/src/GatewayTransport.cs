/*
 * Client side of a request/response protocol over a gateway connection whose actual I/O is
 * delegated to swappable state objects. Each outgoing frame is a 4-byte little-endian request id,
 * a 1-byte serialization format, a 2-byte little-endian RPC code and the serialized payload. Send
 * and Ping register a pending callback under a fresh id before handing the frame to the current
 * state. Incoming frames arrive through OnMessageReceived, which either raises OnNotification or
 * removes the matching callback to complete or fail its task. A dedicated thread fails callbacks
 * whose timeout has elapsed, and Disconnect fails the remaining ones.
 */
using System;
using System.Buffers;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;

using Talvitec.Meta.Engine.Api.Commons.Serialization.Json;
using Talvitec.Meta.Engine.Api.Protocol;
using Talvitec.Meta.Engine.Api.Protocol.Player;
using Talvitec.Meta.Engine.Commons;
using Talvitec.Meta.Engine.Commons.Serialization;
using Talvitec.Meta.Engine.Core.Engine.Serialization;
using Talvitec.Meta.Engine.Transport.Fsm;

using JsonSerializer = Talvitec.Meta.Engine.Api.Commons.Serialization.Json.JsonSerializer;

namespace Talvitec.Meta.Engine.Transport
{
    [SuppressMessage("ReSharper", "EmptyGeneralCatchClause")]
    public class GatewayTransport : IGatewayTransport, IGatewayTransportFsm, IGatewayTransportCallback
    {
        /// <summary>
        /// Header field sizes: with request id 7 and RPC code 5, a frame starts 07 00 00 00, the
        /// format byte sits at offset 4, 05 00 at offsets 5 and 6, and the payload begins at offset
        /// 7.
        /// </summary>
        private const int                                  RequestIdLen = 4;
        private const int                                  FormatCodeLen = 1;
        private const int                                  RpcCodeLen = 2;
        // The largest array the default pool keeps; longer frames and decoded messages are refused.
        internal const int                                 MaxFrameLength = 5 * 1024 * 1024;
        private       ISerializer                          _serializer;
        private       ITypeRegistry                        _typeRegistry;
        private       IRcpCodeResolver                     _rcpCodeResolver;
        private       bool                                 _disposed;
        private       TimeSpan                             _defaultTimeout;
        /// <summary>
        /// Stop flag read by the timeout thread outside any lock, hence volatile; _disposed above
        /// only guards the public calls.
        /// </summary>
        private volatile bool                              _dispose;
        private       ILog                                 _log = LogManager.Create<GatewayTransport>();
        private       IGatewayTransportState?              _state;
        private       BufferPool                           _bufferPool;
        /// <summary>
        /// _syncRoot guards _state; pending callbacks are guarded by locking the dictionary itself,
        /// which is also the monitor the timeout thread waits on.
        /// </summary>
        private readonly object                                                                     _syncRoot = new object();
        private readonly Dictionary<RequestId, IGatewayTransportRequestCallback>                    _requestsCallbacks = new Dictionary<RequestId, IGatewayTransportRequestCallback>();
        /// <summary>
        /// Incremented atomically, so the first id is 1 and concurrent callers get distinct ids
        /// until the counter wraps.
        /// </summary>
        private volatile int                                                                        _lastRequestId;

        public GatewayTransport(
            string                                                                                            host
          , int                                                                                               port
          , ISerializer                                                                                       serializer
          , ITypeRegistry                                                                                     typeRegistry
          , IRcpCodeResolver                                                                                  rcpCodeResolver
          , TimeSpan                                                                                          defaultTimeout
          , ChannelCompression                                                                                compression = ChannelCompression.Lz4
          , ArrayPool<byte>?                                                                                  bufferPool = null
          , int                                                                                               arraySizeWarningThreshold = 3 * 1024 * 1024
        )
        {
            _serializer      = serializer;
            _typeRegistry    = typeRegistry;
            _rcpCodeResolver = rcpCodeResolver;
            _defaultTimeout  = defaultTimeout;
            // Without a supplied pool, a private pool is created whose largest pooled array is
            // MaxFrameLength and which keeps up to five arrays per size bucket.
            _bufferPool      = new BufferPool(bufferPool ?? ArrayPool<byte>.Create(MaxFrameLength, 5), arraySizeWarningThreshold);

            var options = new GatewayTransportOptions(host, port, compression);

            // Starts disconnected; the transport passes itself both as the state machine the
            // states switch through and as the receiver of their frames and errors.
            _state = new GatewayTransportDisconnected(this, options, this, _bufferPool, "Initial state");

            // A Thread is a foreground thread by default, so this loop keeps running until Dispose
            // sets the stop flag and pulses the monitor.
            new Thread(ServiceTimeout) { Name = "ExpiredCallbacksCleaner" }.Start();
        }

        public event Action<object, DateTime>? OnNotification;
        public bool Connected
        {
            get
            {
                EnsureNotDisposed();

                return GetCurrentState().Connected;
            }
        }

        /// <summary>
        /// The current state decides what connecting means and may replace itself through SetState.
        /// </summary>
        public Task Connect()
        {
            EnsureNotDisposed();

            return GetCurrentState().Connect();
        }

        public Task Ping()
        {
            // Connected also throws ObjectDisposedException once the transport is disposed.
            if (!Connected) throw new MetaEngineException("Can't send message. Client disconnected.");

            var   requestId             = GetNextRequestId();
            var   serializationFormat   = _serializer.SerializationFormat;
            var   rpcCode               = RpcCode.Ping;
            // A ping is only the 7-byte header, with no payload.
            const int                    contentLength = RequestIdLen + FormatCodeLen + RpcCodeLen;
            var   commonMessageBuffer   = _bufferPool.Rent(contentLength);
            
            BinaryPrimitives.WriteInt32LittleEndian(commonMessageBuffer, requestId.Value);
            commonMessageBuffer[RequestIdLen]   = (byte)serializationFormat;
            BinaryPrimitives.WriteInt16LittleEndian(commonMessageBuffer.AsSpan(RequestIdLen + FormatCodeLen), (short)rpcCode);

            // The task completes with null when the matching Pong arrives.
            var taskCompletionSource = new TaskCompletionSource<object?>();
            var requestCallback      = new GatewayTransportRequestCallback<object?>(requestId, taskCompletionSource, _defaultTimeout);

            // Registering before sending lets even an immediate reply find its callback; the pulse
            // wakes the timeout thread if it was waiting on an empty dictionary.
            lock (_requestsCallbacks)
            {
                _requestsCallbacks.Add(requestId, requestCallback);

                Monitor.PulseAll(_requestsCallbacks);
            }

            GetCurrentState().Send(commonMessageBuffer);

            return taskCompletionSource.Task;
        }

        /// <summary>
        /// The returned task completes when a frame with the same request id arrives, and fails on
        /// an error reply, a decode failure, a disconnect or a timeout.
        /// </summary>
        public Task<TResponse> Send<TRequest, TResponse>(TRequest request, TimeSpan? requestTimeout = null)
        {
            if (!Connected) throw new MetaEngineException("Can't send message. Client disconnected.");

            var requestId              = GetNextRequestId();
            var serializationFormat    = _serializer.SerializationFormat;
            // A request that supplies its own RPC code wins; otherwise the code is looked up by
            // the static type TRequest, not the runtime type.
            var rpcCode                = request is IRpcCodeProvider rpcCodeProvider ? rpcCodeProvider.RpcCode() : _rcpCodeResolver.GetRpcCode(typeof(TRequest));
            var taskCompletionSource   = new TaskCompletionSource<TResponse>();
            // A null requestTimeout falls back to the default given at construction.
            var requestCallback        = new GatewayTransportRequestCallback<TResponse>(requestId, taskCompletionSource, requestTimeout ?? _defaultTimeout);

            lock (_requestsCallbacks)
            {
                _requestsCallbacks.Add(requestId, requestCallback);

                Monitor.PulseAll(_requestsCallbacks);
            }

            const int contentOffset = RequestIdLen + FormatCodeLen + RpcCodeLen;
            var serializedContent   = _serializer.SerializeToByteArray(request);
            var messageBuffer       = _bufferPool.Rent(contentOffset + serializedContent.Length);
            
            BinaryPrimitives.WriteInt32LittleEndian(messageBuffer, requestId.Value);
            messageBuffer[RequestIdLen] = (byte)serializationFormat;
            BinaryPrimitives.WriteInt16LittleEndian(messageBuffer.AsSpan(RequestIdLen + FormatCodeLen), (short)rpcCode);
            // The payload goes into the rented array right after the header, starting at offset 7.
            Array.Copy(serializedContent, 0, messageBuffer.Array!, contentOffset, serializedContent.Length);

            GetCurrentState().Send(messageBuffer);

            return taskCompletionSource.Task;
        }

        public void Disconnect()
        {
            EnsureNotDisposed();

            // Only a connected state is told to disconnect; if the state is already disconnected,
            // the method returns here and pending callbacks stay for a reply or a timeout.
            lock (_syncRoot)
            {
                if (!_state!.Connected) return;

                _state.Disconnect("Manual");
            }

            Dictionary<RequestId, IGatewayTransportRequestCallback>? expiredRequests = null;

            // Callbacks are copied and cleared under the lock, then failed outside it, so task
            // continuations, which may run synchronously, never execute while the lock is held.
            lock (_requestsCallbacks)
            {
                if (_requestsCallbacks.Count > 0)
                {
                    expiredRequests = new Dictionary<RequestId, IGatewayTransportRequestCallback>(_requestsCallbacks);

                    _requestsCallbacks.Clear();
                }
            }

            if (expiredRequests == null) return;

            // Every pending request fails with ErrorCode.NoError and a disconnect message.
            foreach (var req in expiredRequests)
                req.Value.Fail(new MetaEngineException(ErrorCode.NoError, "Client was disconnected."));
        }

        public void Dispose()
        {
            if (_disposed) return;

            Disconnect();

            // Setting the stop flag and then pulsing the monitor lets the timeout thread leave its
            // wait and exit its loop.
            _dispose = true;
            
            lock (_requestsCallbacks) Monitor.PulseAll(_requestsCallbacks);

            _disposed = true;
        }

        private RequestId GetNextRequestId() => new RequestId(Interlocked.Increment(ref _lastRequestId));

        private void EnsureNotDisposed()
        {
            if (_disposed) throw new ObjectDisposedException("Gateway connection already disposed.");
        }

        /// <summary>
        /// Read under the same lock SetState writes under, so callers see the latest published
        /// state, though it may be replaced right after.
        /// </summary>
        private IGatewayTransportState GetCurrentState()
        {
            lock (_syncRoot) return _state!;
        }

        #region IGatewayTransportFsm

        /// <summary>
        /// Called by state objects on transitions; logging happens outside the lock.
        /// </summary>
        void IGatewayTransportFsm.SetState(IGatewayTransportState newState)
        {
            lock (_syncRoot) _state = newState;

            if (_log.IsDebugEnabled())
            {
                if (newState is GatewayTransportDisconnected disconnectedState)
                    _log.D("Connection state changed (" + $"state={disconnectedState.GetType()}," + $"disconnect_reason={disconnectedState.DisconnectReason})");
                else
                    _log.D("Connection state changed (" + $"state={newState.GetType()})");
            }
        }

        #endregion

        #region IGatewayTransportCallback

        void IGatewayTransportCallback.OnMessageReceived(ArraySegment<byte> messageBytes)
        {
            // Frames shorter than the 7-byte header are logged and dropped.
            if (messageBytes.Count < RequestIdLen + RpcCodeLen + FormatCodeLen)
            {
                _log.E("Unexpected message with length less then header length (" + $"message_length={messageBytes.Count}," +
                        $"header_length={RequestIdLen + RpcCodeLen + FormatCodeLen})");

                return;
            }

            var requestId           = new RequestId(BinaryPrimitives.ReadInt32LittleEndian(messageBytes));
            var serializationFormat = (SerializationFormat) messageBytes[RequestIdLen];
            var rpcCode             = (RpcCode) BinaryPrimitives.ReadInt16LittleEndian(messageBytes.AsSpan(RequestIdLen + FormatCodeLen));
            var serializedMessage   = messageBytes.Slice(RequestIdLen + FormatCodeLen + RpcCodeLen);

            // Server notifications are recognised by both the notification RPC code and its
            // reserved request id; they have no pending callback, and the buffer is returned even
            // if handling throws.
            if (rpcCode == RpcCode.PlayerNotification && requestId == PlayerNotification.RequestId)
            {
                try
                {
                    HandleReceivedNotification(serializedMessage, serializationFormat);
                }
                finally
                {
                    _bufferPool.Return(messageBytes);
                }

                return;
            }

            // Removing the callback here means a reply and the timeout thread never both resolve
            // one request; a reply arriving after its timeout lands in this branch.
            if (!TryGetRequestCallback(requestId, out var requestCallback))
            {
                _log.E("Obsolete request response was received (" + $"request_id={requestId.Value}," + $"request_rpc={rpcCode}," +
                        $"request_format={serializationFormat})");

                _bufferPool.Return(messageBytes);
                
                return;
            }

            try
            {
                if (rpcCode == RpcCode.Pong)
                {
                    requestCallback.Complete(null);
                }
                else if ((int)rpcCode == -1)
                {
                    var error     = (Error) _serializer.Deserialize(typeof(Error), serializedMessage);
                    var exception = new MetaEngineException((ErrorCode) error.Code, error.Message);

                    requestCallback.Fail(exception);
                }
                else
                {
                    // The payload is decoded as the response type recorded when the request was
                    // registered.
                    var response = _serializer.Deserialize(requestCallback.ResponseType, serializedMessage);

                    requestCallback.Complete(response);
                }
            }
            catch (Exception exception)
            {
                requestCallback.Fail(exception);
            }
            finally
            {
                _bufferPool.Return(messageBytes);
            }
        }
        /// <summary>
        /// Two formats are involved: the envelope's comes from the frame header, while the embedded
        /// message carries its own; any value other than Json selects MessagePack.
        /// </summary>
        private void HandleReceivedNotification(ArraySegment<byte> messageBytes, SerializationFormat serializationFormat)
        {
            var notificationSerializer = serializationFormat == SerializationFormat.Json
                    ? (ISerializer) JsonSerializer.Instance
                    : MsgPackSerializer.Instance;

            var notificationRequest = (NotificationRpc.Request) notificationSerializer.Deserialize(typeof(NotificationRpc.Request), messageBytes);
            // SendTime is read as a UTC tick count.
            var sendDateTime        = new DateTime(notificationRequest.Notification.SendTime, DateTimeKind.Utc);
            var messageSerializer = notificationRequest.Notification.Message.Format == SerializationFormat.Json
                    ? (ISerializer) JsonSerializer.Instance
                    : MsgPackSerializer.Instance;
            var notification      = DtoToModelConverter.CreateCustomObject(notificationRequest.Notification.Message, messageSerializer, _typeRegistry);

            OnNotification?.Invoke(notification, sendDateTime);
        }

        /// <summary>
        /// Transport errors go through Disconnect, so pending requests fail only if the state still
        /// reports connected.
        /// </summary>
        void IGatewayTransportCallback.OnError(Exception exception) { Disconnect(); }

        #endregion

        private bool TryGetRequestCallback(RequestId requestId, out IGatewayTransportRequestCallback requestCallback)
        {
            lock (_requestsCallbacks)
            {
                if (!_requestsCallbacks.TryGetValue(requestId, out requestCallback)) return false;

                _requestsCallbacks.Remove(requestId);

                return true;
            }
        }
        /// <summary>
        /// Sleeps on the dictionary's monitor while nothing is pending, otherwise scans every 10
        /// ms, so a 5-second timeout fires at about 5 seconds plus up to one sleep and a scan.
        /// </summary>
        private void ServiceTimeout()
        {
            while (!_dispose)
            {
                List<IGatewayTransportRequestCallback> expiredCallbacks;

                lock (_requestsCallbacks)
                {
                    if (_requestsCallbacks.Count == 0)
                    {
                        // The flag is rechecked under the lock: Dispose sets it before taking the
                        // lock to pulse, so a wait that starts here cannot miss that pulse.
                        if (!_dispose) Monitor.Wait(_requestsCallbacks);

                        continue;
                    }

                    expiredCallbacks = new List<IGatewayTransportRequestCallback>(_requestsCallbacks.Count);

                    foreach (var request in _requestsCallbacks.Values)
                    {
                        if (request.Elapsed >= request.Timeout) expiredCallbacks.Add(request);
                    }

                    // Removal follows the scan because a Dictionary cannot be modified while its
                    // values are being enumerated.
                    foreach (var request in expiredCallbacks) _requestsCallbacks.Remove(request.RequestId);
                }

                // Failed outside the lock, for the same reason as in Disconnect.
                foreach (var expiredRequest in expiredCallbacks) expiredRequest.Fail(new TimeoutException("Request timeout expired"));

                Thread.Sleep(10);
            }
        }
    }

    /// <summary>
    /// Immutable connection settings handed to the state objects.
    /// </summary>
    public class GatewayTransportOptions
    {
        public readonly string             Host;
        public readonly int                Port;
        public readonly ChannelCompression Compression;

        public GatewayTransportOptions(string host, int port, ChannelCompression compression)
        {
            Host        = host;
            Port        = port;
            Compression = compression;
        }
    }
}
