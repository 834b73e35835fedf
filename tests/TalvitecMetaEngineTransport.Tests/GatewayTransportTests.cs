/*
 * Drives GatewayTransport over loopback TCP, with a GatewayConnection acting as the server end of
 * the connection. The constructor starts a listener on a free port and points a new transport at
 * it. Connect accepts the client and reads its handshake. Receive reads one frame and pulls out
 * the request id and RPC code, which the test then uses in replies sent with _gateway.Send.
 * Dispose closes the transport, the server connection and the listener.
 */
using System;
using System.Buffers.Binary;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using MetaServer;
using Talvitec.Meta.Engine.Api.Protocol;
using Talvitec.Meta.Engine.Api.Protocol.Player;
using Talvitec.Meta.Engine.Commons;
using Talvitec.Meta.Engine.Commons.Serialization;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Meta.Engine.Core.Engine.Notifications;
using Talvitec.Meta.Engine.Core.Engine.Serialization;
using Talvitec.Meta.Engine.Core.Lobby;
using Talvitec.Meta.Engine.Transport;
using Xunit;
using Error = Talvitec.Meta.Engine.Api.Protocol.Error;
using Version = Talvitec.Meta.Engine.Core.Engine.Model.Version;

namespace TalvitecMetaEngineTransport.Tests
{
    /// <summary>
    /// Over the wire: GatewayTransport as the client builds it, against the meta server's end of a connection
    /// on loopback, whose handshake and frames the test reads and writes itself.
    /// </summary>
    public class GatewayTransportTests : IDisposable
    {
        private const SerializationFormat Msgpack = SerializationFormat.Msgpack;

        /// <summary>
        /// Port 0 lets the OS pick a free port, which the constructor reads back from
        /// LocalEndpoint.
        /// </summary>
        private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
        private readonly DefaultTypeRegistry _typeRegistry = new DefaultTypeRegistry();
        private readonly GatewayTransport _transport;
        private GatewayConnection _gateway;
        private TcpClient _client;

        public GatewayTransportTests()
        {
            _listener.Start();
            // The final argument sets a 3 MiB limit (3 * 1024 * 1024 bytes) that the
            // oversized-frame test exceeds.
            _transport = new GatewayTransport("127.0.0.1", ((IPEndPoint)_listener.LocalEndpoint).Port, MsgPackSerializer.Instance,
                _typeRegistry, new RcpCodeResolver(), TimeSpan.FromSeconds(5), ChannelCompression.Lz4, null, 3 * 1024 * 1024);
        }

        public void Dispose()
        {
            _transport.Dispose();
            _gateway?.Close();
            _listener.Stop();
        }

        /// <summary>The server end accepts the client and reads its handshake (which names LZ4, as the frames show).</summary>
        private async Task Connect()
        {
            // The accept is started before Connect and awaited only after it. Awaiting it first
            // would wait for a client that only Connect creates.
            var accepted = _listener.AcceptTcpClientAsync();
            await _transport.Connect();
            _gateway = new GatewayConnection(null, _client = await accepted);
            // ReadHandshake blocks, so it runs on a pool thread with a 5-second cap, and a stalled
            // handshake fails the test instead of hanging it.
            await Task.Run(_gateway.ReadHandshake).WaitAsync(TimeSpan.FromSeconds(5));
        }

        private async Task<(int RequestId, RpcCode RpcCode)> Receive()
        {
            var message = await Task.Run(() => _gateway.TryReadFrame(out var frame) ? frame : null).WaitAsync(TimeSpan.FromSeconds(5));
            // The request id is the little-endian int32 in bytes 0 to 3, and the RPC code is the
            // int16 at offset 5. Byte 4 is not read here.
            return (BinaryPrimitives.ReadInt32LittleEndian(message), (RpcCode)BinaryPrimitives.ReadInt16LittleEndian(message.AsSpan(5)));
        }

        private Task<GetSystemDateTimeRpc.Response> AskTime(TimeSpan? timeout = null) =>
            _transport.Send<GetSystemDateTimeRpc.Request, GetSystemDateTimeRpc.Response>(new GetSystemDateTimeRpc.Request(), timeout);

        private static byte[] Serialize<T>(T value) => MsgPackSerializer.Instance.SerializeToByteArray(value);

        [Fact]
        public async Task Replies_are_matched_to_their_requests_by_id()
        {
            await Connect();
            var first = AskTime();
            var second = AskTime();
            var firstRequest = await Receive();
            var secondRequest = await Receive();
            Assert.Equal(RpcCode.SystemGetDateTime, firstRequest.RpcCode);
            Assert.NotEqual(firstRequest.RequestId, secondRequest.RequestId);

            // Answered in the opposite order.
            _gateway.Send(secondRequest.RequestId, Msgpack, secondRequest.RpcCode, Serialize(new GetSystemDateTimeRpc.Response { Ticks = 222 }));
            // The replies go out in reverse order. Each awaited task still gets the Ticks sent
            // with its own request id.
            _gateway.Send(firstRequest.RequestId, Msgpack, firstRequest.RpcCode, Serialize(new GetSystemDateTimeRpc.Response { Ticks = 111 }));

            Assert.Equal(111, (await first).Ticks);
            Assert.Equal(222, (await second).Ticks);
        }

        [Fact]
        public async Task An_error_reply_fails_the_request_with_its_code()
        {
            await Connect();
            var reply = AskTime();
            var request = await Receive();
            // An RPC code of -1 marks an error reply whose payload is an Error. The transport
            // raises it as MetaEngineException carrying that code.
            _gateway.Send(request.RequestId, Msgpack, (RpcCode)(-1),
                Serialize(new Error { Code = (int)ErrorCode.LobbyNotFound, Message = "Lobby not found." }));

            var exception = await Assert.ThrowsAsync<MetaEngineException>(() => reply);
            Assert.Equal(ErrorCode.LobbyNotFound, exception.ErrorCode);
        }

        [Fact]
        public async Task A_request_without_reply_times_out()
        {
            await Connect();
            // With a 100 ms timeout, Receive confirms the request was sent. Since no reply ever
            // comes, the task ends in TimeoutException.
            var reply = AskTime(TimeSpan.FromMilliseconds(100));
            await Receive();

            await Assert.ThrowsAsync<TimeoutException>(() => reply);
        }

        [Fact]
        public async Task Pending_requests_fail_on_disconnect()
        {
            await Connect();
            var reply = AskTime();
            await Receive();

            // Disconnecting fails the pending request, clears Connected, and makes any later send
            // fail too.
            _transport.Disconnect();

            await Assert.ThrowsAsync<MetaEngineException>(() => reply);
            Assert.False(_transport.Connected);
            await Assert.ThrowsAsync<MetaEngineException>(() => AskTime());
        }

        [Fact]
        public async Task A_frame_longer_than_the_pool_keeps_ends_the_connection()
        {
            await Connect();
            var reply = AskTime();
            await Receive();

            var header = new byte[4];
            // Only a 4-byte length header of 6 MiB is written, twice the 3 MiB limit. The
            // transport ends the connection without any body arriving.
            BinaryPrimitives.WriteInt32LittleEndian(header, 6 * 1024 * 1024);
            await _client.GetStream().WriteAsync(header);

            await Assert.ThrowsAsync<MetaEngineException>(() => reply);
            Assert.False(_transport.Connected);
        }

        [Fact]
        public async Task A_server_notification_is_raised_as_its_model()
        {
            await Connect();
            var received = new TaskCompletionSource<(object, DateTime)>();
            _transport.OnNotification += (notification, sentAt) => received.TrySetResult((notification, sentAt));

            var sentAt = new DateTime(2026, 1, 2, 3, 4, 5, DateTimeKind.Utc);
            // The model is wrapped as a custom-object DTO through the shared type registry, and
            // SendTime carries the sent instant as ticks.
            var leave = new LobbyMemberLeaveNotification(new LobbyId("lobby-1"), new Version(3), 1, false, new PlayerId("p2"));
            var push = new NotificationRpc.Request
            {
                PlayerId = "p1",
                Notification = new NotificationDto
                {
                    SendTime = sentAt.Ticks,
                    Message = ModelToDtoConverter.CreateCustomObjectDto(MsgPackSerializer.Instance, _typeRegistry, leave)
                }
            };
            // Server pushes are framed under PlayerNotification.RequestId rather than an id the
            // client allocated.
            _gateway.Send(PlayerNotification.RequestId.Value, Msgpack, RpcCode.PlayerNotification, Serialize(push));

            var (model, at) = await received.Task.WaitAsync(TimeSpan.FromSeconds(5));
            var notification = Assert.IsType<LobbyMemberLeaveNotification>(model);
            Assert.Equal(new PlayerId("p2"), notification.MemberId);
            Assert.Equal(new Version(3), notification.LobbyVersion);
            Assert.Equal(sentAt, at);
        }

        [Fact]
        public async Task A_notification_without_a_model_of_its_own_is_raised_as_sent()
        {
            await Connect();
            var received = new TaskCompletionSource<object>();
            _transport.OnNotification += (notification, _) => received.TrySetResult(notification);

            // This payload is a response type, not a notification model. The handler still
            // receives it deserialized, with no SendTime set.
            var message = ModelToDtoConverter.CreateCustomObjectDto(MsgPackSerializer.Instance, _typeRegistry, new GetSystemDateTimeRpc.Response { Ticks = 7 });
            var push = new NotificationRpc.Request { PlayerId = "p1", Notification = new NotificationDto { Message = message } };
            _gateway.Send(PlayerNotification.RequestId.Value, Msgpack, RpcCode.PlayerNotification, Serialize(push));

            var notification = await received.Task.WaitAsync(TimeSpan.FromSeconds(5));
            Assert.Equal(7, Assert.IsType<GetSystemDateTimeRpc.Response>(notification).Ticks);
        }
    }
}
