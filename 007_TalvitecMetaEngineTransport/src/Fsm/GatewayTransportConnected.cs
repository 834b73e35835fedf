/*
 * Runs the connected state of a gateway transport over a TCP connection. The constructor starts a
 * background thread that first writes an eight-byte channel header and then polls about every five
 * milliseconds, flushing queued outgoing messages and reading whatever complete length-prefixed
 * frames have arrived. Send only adds segments to a locked queue, which the service thread drains
 * into a reusable list and writes as a four-byte little-endian length followed by the payload,
 * compressed with LZ4 when the options ask for it. Incoming payloads are read into pooled buffers,
 * decompressed the same way and passed to the callback. Disconnect, or any exception on the
 * thread, stops the loop and moves the FSM to the disconnected state, and the connection is
 * disposed when the thread exits.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Talvitec.Meta.Engine.Api.Protocol;
using Talvitec.Meta.Engine.Commons;
using K4os.Compression.LZ4;

namespace Talvitec.Meta.Engine.Transport.Fsm
{
    public class GatewayTransportConnected : IGatewayTransportState
    {
        private static readonly ILog Log = LogManager.Create<GatewayTransportConnected>();
        private const int LoopStabPeriodMillis = 5;

        private readonly TcpClient _connection;

        private readonly IGatewayTransportFsm _fsm;
        private readonly GatewayTransportOptions _connectionOptions;
        private readonly IGatewayTransportCallback _callback;
        private readonly BufferPool _bufferPool;

        /// <summary>
        /// Volatile because Disconnect may set this from another thread while the service thread
        /// polls it in both loops.
        /// </summary>
        private volatile bool _disconnectRequested;

        /// <summary>
        /// Shared between Send callers and the service thread, so it is only touched under its own
        /// lock.
        /// </summary>
        private readonly List<ArraySegment<byte>> _sendQueue = new List<ArraySegment<byte>>();
        /// <summary>
        /// Used only by the service thread, so it needs no lock and is reused on every pass.
        /// </summary>
        private readonly List<ArraySegment<byte>> _sendTempQueue = new List<ArraySegment<byte>>();
        
        public GatewayTransportConnected(IGatewayTransportFsm fsm, TcpClient connection, GatewayTransportOptions connectionOptions, IGatewayTransportCallback callback, BufferPool bufferPool)
        {
            _fsm = fsm;
            _connection = connection;
            _connectionOptions = connectionOptions;
            _callback = callback;
            _bufferPool = bufferPool;
            // Started last, after every field is assigned, because the thread reads them through
            // the instance passed as its state.
            new Thread(ServiceLoop) {Name = "gw-client-connected", IsBackground = true}.Start(this);
        }

        /// <summary>
        /// This state always reports a live connection.
        /// </summary>
        public bool Connected => true;

        public Task Connect()
        {
            // A no-op here, since the connection already exists.
            return Task.CompletedTask;
        }

        public void Disconnect(string reason)
        {
            // The flag is set before the state change so both loops end on their next check, even
            // when this is called from the service thread's own catch block.
            _disconnectRequested = true;
            _fsm.SetState(new GatewayTransportDisconnected(_fsm, _connectionOptions, _callback, _bufferPool, reason));
        }

        public void Send(ArraySegment<byte> messageBytes)
        {
            // The segment is handed over: it goes back to the buffer pool once it has been
            // written.
            lock (_sendQueue) _sendQueue.Add(messageBytes);
        }

        private static void ServiceLoop(object state)
        {
            var gwClientConnected = (GatewayTransportConnected)state;

            var connection = gwClientConnected._connection;
            var stream = connection.GetStream();
            var bufferPool = gwClientConnected._bufferPool;

            try
            {
                SetupChannel(stream, gwClientConnected._connectionOptions);

                while (!gwClientConnected._disconnectRequested)
                {
                    SendMessages(gwClientConnected, stream, bufferPool);
                    ReadMessages(gwClientConnected, connection, stream, bufferPool);
                    
                    // Without this pause the loop would spin; a queued message can wait up to one
                    // period plus the time of the current pass.
                    Thread.Sleep(LoopStabPeriodMillis);
                }
            }
            catch (Exception e)
            {
                Log.E($"Unexpected error on service connection:{Environment.NewLine}{e}");
                gwClientConnected._callback.OnError(e);
                gwClientConnected.Disconnect($"Error: {e.Message}");
            }
            finally
            {
                // Runs on both normal exit and error, so the socket is closed whichever way the
                // loop ends.
                connection.Dispose();
            }
        }

        private static void SetupChannel(NetworkStream stream, GatewayTransportOptions options)
        {
            // The header is 'k', 'e', 'k', the compression byte and four zero bytes, eight bytes
            // in all, sent before any frame.
            stream.WriteByte((byte) 'k');
            stream.WriteByte((byte) 'e');
            stream.WriteByte((byte) 'k');
            stream.WriteByte((byte) options.Compression);

            stream.WriteByte(0);
            stream.WriteByte(0);
            stream.WriteByte(0);
            stream.WriteByte(0);
            
            stream.Flush();
        }

        private static void SendMessages(GatewayTransportConnected state, Stream stream, BufferPool bufferPool)
        {
            var localMessageCache = state._sendTempQueue;
            var compression = state._connectionOptions.Compression;

            try
            {
                lock (state._sendQueue)
                {
                    // Returning here still runs the finally block, which only clears an already
                    // empty list.
                    if (state._sendQueue.Count == 0) return;

                    // The queue is copied and cleared under the lock, so Send callers are not
                    // blocked while socket writes happen outside it.
                    localMessageCache.AddRange(state._sendQueue);
                    state._sendQueue.Clear();
                }

                for (var i = 0; i < localMessageCache.Count; i++)
                {
                    SendMessage(stream, localMessageCache[i], compression, bufferPool);
                }
            }
            finally
            {
                // Cleared even if a write throws, so the reused list never carries segments into
                // the next pass.
                localMessageCache.Clear();
            }
        }

        private static void SendMessage(Stream stream, ArraySegment<byte> message, ChannelCompression compression, BufferPool bufferPool)
        {
            var compressedMessage = EncodeCompressedMessage(message, compression, bufferPool);
            EncodeFrame(stream, compressedMessage, bufferPool);
        }

        private static void EncodeFrame(Stream stream, ArraySegment<byte> message, BufferPool bufferPool)
        {
            Span<byte> lengthPrefixBytes = stackalloc byte[4];
            // For example, a 300-byte payload gets the prefix bytes 2C 01 00 00.
            BinaryPrimitives.WriteInt32LittleEndian(lengthPrefixBytes, message.Count);
            try
            {
                stream.Write(lengthPrefixBytes);
                stream.Write(message);
            }
            finally
            {
                // The payload buffer goes back to the pool even if a write fails.
                bufferPool.Return(message);
            }
        }

        private static ArraySegment<byte> EncodeCompressedMessage(ArraySegment<byte> message, ChannelCompression compression, BufferPool bufferPool)
        {
            switch (compression)
            {
                case ChannelCompression.Off:
                    return message;

                case ChannelCompression.Lz4:
                    return EncodeLz4(message, bufferPool);

                default:
                    throw new ArgumentOutOfRangeException(nameof(compression), compression, "Unsupported compression type value");
            }
        }

        private static ArraySegment<byte> EncodeLz4(ArraySegment<byte> message, BufferPool bufferPool)
        {
            // Rents the worst-case LZ4 size plus four bytes for the uncompressed length that leads
            // the payload; a 1000-byte message compressed to 200 bytes gives a 204-byte payload
            // starting with the length 1000.
            var target = LZ4Codec.MaximumOutputSize(message.Count);
            var buffer = bufferPool.Rent(4 + target);
            
            BinaryPrimitives.WriteInt32LittleEndian(buffer, message.Count);
            var encodedLength = LZ4Codec.Encode(message, buffer.AsSpan(4), LZ4Level.L00_FAST);
            
            // The uncompressed buffer is returned to the pool once it has been encoded.
            bufferPool.Return(message);
            return new ArraySegment<byte>(buffer.Array, 0, 4 + encodedLength);
        }

        private static void ReadMessages(GatewayTransportConnected state, TcpClient connection, Stream stream, BufferPool bufferPool)
        {
            var compression = state._connectionOptions.Compression;

            while (!state._disconnectRequested)
            {
                // Keeps reading while at least a length prefix has arrived, so one pass can
                // deliver several frames.
                if (!DecodeAvailableFrame(connection, stream, bufferPool, out var encodedMessage)) break;

                var messageBytes = DecodeCompressedMessage(encodedMessage, compression, bufferPool);

                // The delivered buffer comes from the pool and is not returned to it here.
                state._callback.OnMessageReceived(messageBytes);
            }
        }

        private static bool DecodeAvailableFrame(TcpClient tcpClient, Stream stream, BufferPool bufferPool, out ArraySegment<byte> message)
        {
            // Fewer than four available bytes means no whole prefix yet; nothing is consumed, and
            // the next pass tries again.
            if (tcpClient.Available < 4)
            {
                message = default;
                return false;
            }

            Span<byte> buffer = stackalloc byte[4];
            stream.Read(buffer);
            var messageLength = BinaryPrimitives.ReadInt32LittleEndian(buffer);
            // Negative or oversized lengths are rejected before any buffer is rented.
            if (messageLength < 0 || messageLength > GatewayTransport.MaxFrameLength)
            {
                throw new InvalidDataException($"Invalid frame length: {messageLength}");
            }

            message = bufferPool.Rent(messageLength);

            var totalRead = 0;
            while (totalRead < messageLength)
            {
                // Read may return fewer bytes than asked, so this loops until the body is
                // complete, blocking until the rest arrives.
                var read = stream.Read(message.Array, totalRead, messageLength - totalRead);
                // A read of zero bytes means the peer closed the connection partway through a
                // frame.
                if (read <= 0)
                {
                    bufferPool.Return(message);
                    throw new EndOfStreamException("Connection closed while reading frame.");
                }

                totalRead += read;
            }
            
            return true;
        }

        private static ArraySegment<byte> DecodeCompressedMessage(ArraySegment<byte> encodedMessage, ChannelCompression compression, BufferPool bufferPool)
        {
            switch (compression)
            {
                case ChannelCompression.Off:
                    return encodedMessage;
                    
                case ChannelCompression.Lz4:
                    return DecodeLz4(encodedMessage, bufferPool);
                
                default:
                    throw new ArgumentOutOfRangeException(nameof(compression), compression, "Unsupported compression type value");
            }
        }

        private static ArraySegment<byte> DecodeLz4(ArraySegment<byte> encodedMessage, BufferPool bufferPool)
        {
            // An LZ4 payload must hold at least its four-byte decoded-length header.
            if (encodedMessage.Count < 4)
            {
                throw new InvalidDataException("LZ4 frame is too short.");
            }

            var decodedLength = BinaryPrimitives.ReadInt32LittleEndian(encodedMessage);
            if (decodedLength < 0 || decodedLength > GatewayTransport.MaxFrameLength)
            {
                throw new InvalidDataException($"Invalid LZ4 decoded length: {decodedLength}");
            }

            var decoded = bufferPool.Rent(decodedLength);
            // LZ4Codec.Decode returns a negative count for malformed input; in that case the
            // rented output buffer is returned before throwing.
            var decodedBytes = LZ4Codec.Decode(encodedMessage.AsSpan(4), decoded);
            if (decodedBytes < 0)
            {
                bufferPool.Return(decoded);
                throw new InvalidDataException("Malformed LZ4 frame.");
            }
            
            // The encoded buffer is no longer needed once the decode has succeeded.
            bufferPool.Return(encodedMessage);

            return decoded;
        }
    }
}
