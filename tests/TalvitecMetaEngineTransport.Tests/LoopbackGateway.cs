using System;
using System.Buffers.Binary;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using K4os.Compression.LZ4;

namespace TalvitecMetaEngineTransport.Tests
{
    /// <summary>
    /// The server end of one gateway connection, run by the test on loopback: it reads the
    /// channel handshake, then LZ4 frames of [request id][format][rpc code][body].
    /// </summary>
    public sealed class LoopbackGateway : IDisposable
    {
        private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
        private TcpClient _client;
        private NetworkStream _stream;

        public LoopbackGateway()
        {
            _listener.Start();
        }

        public int Port => ((IPEndPoint)_listener.LocalEndpoint).Port;

        /// <summary>Accepts the client and returns its 8 handshake bytes.</summary>
        public async Task<byte[]> Accept()
        {
            _client = await _listener.AcceptTcpClientAsync();
            _stream = _client.GetStream();
            return await ReadExactly(8);
        }

        public async Task<(int RequestId, byte Format, short RpcCode, byte[] Body)> Receive()
        {
            var frame = await ReadExactly(BinaryPrimitives.ReadInt32LittleEndian(await ReadExactly(4)));
            var message = new byte[BinaryPrimitives.ReadInt32LittleEndian(frame)];
            LZ4Codec.Decode(frame.AsSpan(4), message);
            return (BinaryPrimitives.ReadInt32LittleEndian(message), message[4],
                BinaryPrimitives.ReadInt16LittleEndian(message.AsSpan(5)), message.AsSpan(7).ToArray());
        }

        public async Task Send(int requestId, byte format, short rpcCode, byte[] body)
        {
            var message = new byte[7 + body.Length];
            BinaryPrimitives.WriteInt32LittleEndian(message, requestId);
            message[4] = format;
            BinaryPrimitives.WriteInt16LittleEndian(message.AsSpan(5), rpcCode);
            body.CopyTo(message, 7);

            var encoded = new byte[4 + LZ4Codec.MaximumOutputSize(message.Length)];
            BinaryPrimitives.WriteInt32LittleEndian(encoded, message.Length);
            var length = 4 + LZ4Codec.Encode(message, encoded.AsSpan(4));

            var prefix = new byte[4];
            BinaryPrimitives.WriteInt32LittleEndian(prefix, length);
            await _stream.WriteAsync(prefix);
            await _stream.WriteAsync(encoded.AsMemory(0, length));
        }

        private async Task<byte[]> ReadExactly(int count)
        {
            var buffer = new byte[count];
            await _stream.ReadExactlyAsync(buffer).AsTask().WaitAsync(TimeSpan.FromSeconds(5));
            return buffer;
        }

        public void Dispose()
        {
            _client?.Dispose();
            _listener.Stop();
        }
    }
}
