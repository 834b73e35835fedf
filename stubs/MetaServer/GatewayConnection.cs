// Stands in for the meta server's end of one GatewayTransport connection: it reads the handshake
// and the frames that 007's GatewayTransportConnected writes, answers each request and pushes the
// notifications of the player's gateway back on the same connection.
using System;
using System.Buffers.Binary;
using System.IO;
using System.Net.Sockets;
using K4os.Compression.LZ4;
using Talvitec.Meta.Engine.Api.Commons.Serialization.Json;
using Talvitec.Meta.Engine.Api.Protocol;
using Talvitec.Meta.Engine.Api.Protocol.Auth;
using Talvitec.Meta.Engine.Api.Protocol.MatchMaking;
using Talvitec.Meta.Engine.Api.Protocol.Player;
using Talvitec.Meta.Engine.Commons;
using Talvitec.Meta.Engine.Commons.Serialization;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Meta.Engine.Core.Engine.Notifications;
using Talvitec.Meta.Engine.Core.Engine.Purchases;
using Talvitec.Meta.Engine.Core.Engine.Serialization;
using Talvitec.Meta.Engine.TestKit;
using Talvitec.Meta.Engine.Transport;
using Error = Talvitec.Meta.Engine.Api.Protocol.Error;

namespace MetaServer
{
    public sealed class GatewayConnection
    {
        private const int HeaderLength = 4 + 1 + 2;
        private const short ErrorRpcCode = -1;
        private static readonly ILog Log = LogManager.Create<GatewayConnection>();

        private readonly GatewayServer _server;
        private readonly TcpClient _client;
        private readonly NetworkStream _stream;
        private readonly object _writeLock = new object();
        private ChannelCompression _compression;
        private TestKitGatewayTransport _gateway;

        public GatewayConnection(GatewayServer server, TcpClient client)
        {
            _server = server;
            _client = client;
            _stream = client.GetStream();
        }

        /// <summary>
        /// The player this connection authorized, or None before Authorize.
        /// </summary>
        public Maybe<PlayerId> PlayerId { get; private set; } = Maybe<PlayerId>.None;

        /// <summary>
        /// Runs on the connection's own thread until the client goes away.
        /// </summary>
        public void Run()
        {
            try
            {
                ReadHandshake();
                // Until Authorize, config and time requests are answered by a gateway of no player.
                _gateway = _server.CreateGateway().Transport;
                while (TryReadFrame(out var message))
                    Answer(message);
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is InvalidDataException)
            {
                Log.I($"Connection closed ({e.Message})");
            }
            finally
            {
                BindGateway(null);
                _server.Remove(this);
                _client.Dispose();
            }
        }

        public void Close() => _client.Dispose();

        internal void ReadHandshake()
        {
            var handshake = new byte[8];
            _stream.ReadExactly(handshake);
            if (handshake[0] != 'k' || handshake[1] != 'e' || handshake[2] != 'k')
                throw new InvalidDataException("Unexpected channel handshake.");
            _compression = (ChannelCompression)handshake[3];
        }

        internal bool TryReadFrame(out byte[] message)
        {
            var lengthBytes = new byte[4];
            message = null;
            // A client that closes between frames ends the connection quietly.
            if (_stream.ReadAtLeast(lengthBytes, 4, throwOnEndOfStream: false) < 4)
                return false;

            var payload = new byte[BinaryPrimitives.ReadInt32LittleEndian(lengthBytes)];
            _stream.ReadExactly(payload);
            message = _compression == ChannelCompression.Lz4 ? DecodeLz4(payload) : payload;
            return true;
        }

        private void Answer(byte[] message)
        {
            var requestId = BinaryPrimitives.ReadInt32LittleEndian(message);
            var format = (SerializationFormat)message[4];
            var rpcCode = (RpcCode)BinaryPrimitives.ReadInt16LittleEndian(message.AsSpan(5));
            if (rpcCode == RpcCode.Ping)
            {
                Send(requestId, format, RpcCode.Pong, Array.Empty<byte>());
                return;
            }

            var serializer = SerializerOf(format);
            try
            {
                var request = serializer.Deserialize(RpcRequestTypes.Of(rpcCode),
                    new ArraySegment<byte>(message, HeaderLength, message.Length - HeaderLength));
                var response = Handle(request);
                Send(requestId, format, rpcCode, serializer.SerializeToByteArray(response.GetType(), response));
            }
            catch (Exception e)
            {
                Log.I($"Request failed (rpc={rpcCode},error={e.Message})");
                var error = new Error
                {
                    Code = (int)((e as MetaEngineException)?.ErrorCode ?? ErrorCode.NoError),
                    Message = e.Message
                };
                Send(requestId, format, (RpcCode)ErrorRpcCode, serializer.SerializeToByteArray(error));
            }
        }

        /// <summary>
        /// What the test gateway does not answer is answered here; everything else goes to it.
        /// </summary>
        private object Handle(object request)
        {
            switch (request)
            {
                case AuthorizeRpc.Request authorize:
                    return Authorize(authorize);

                case GetPlayerOnlineStatusRpc.Request status:
                    return new GetPlayerOnlineStatusRpc.Response
                    {
                        IsOnline = _server.IsOnline(new PlayerId(status.PlayerId))
                    };

                case HandleReceiptRpc.Request receipt:
                    return HandleReceipt(receipt);

                // A purchase is granted only through a paid receipt, never as a command the client sends.
                case ExecuteCommandRpc.Request execute when execute.CommandType == nameof(InAppPurchaseCommand):
                    throw new MetaEngineException("Purchase is not paid.");

                case MatchPlayerRpc.Request _:
                case MatchPlayerServiceRpc.Request _:
                case CancelMatchingRpc.Request _:
                case GetGameServersRpc.Request _:
                    return _server.Matchmaking.Answer(PlayerId, request);

                case GetPlayerPublicProfileRpc.Request profiles:
                    return _server.Profiles.Find(profiles);

                case GetPlayerRpc.Request _ when PlayerId.TryGet(out var player):
                    return _server.Profiles.Keep(player, (GetPlayerRpc.Response)SendToGateway(request));

                case ExecuteCommandRpc.Request execute when execute.CommandType == nameof(ChangePlayerNameCommand)
                                                            && PlayerId.TryGet(out var player):
                    return _server.Profiles.ChangeName(player, execute, SendToGateway);

                default:
                    return PlayerId.TryGet(out var member) && _server.Lobbies.Handle(member, request).TryGet(out var answer)
                        ? answer
                        : SendToGateway(request);
            }
        }

        private AuthorizeRpc.Response Authorize(AuthorizeRpc.Request request)
        {
            var response = _server.Authorize(request);
            if (response.Authorized == null)
                return response;

            var playerId = new PlayerId(response.Authorized.PlayerId);
            var gateway = _server.GatewayOf(playerId);
            BindGateway(gateway.Transport);
            PlayerId = Maybe.Some(playerId);
            lock (gateway.Transport)
            {
                // The test gateway answers with the response it is given and starts the player's
                // session on its own repositories.
                gateway.Options.AuthResponse = response;
                return (AuthorizeRpc.Response)gateway.Transport.Send<object, object>(request).GetAwaiter().GetResult();
            }
        }

        /// <summary>
        /// Only a receipt that a test marked paid is granted, as the purchase of its SKU; the
        /// receipt is the transaction id, so it is granted once.
        /// </summary>
        private HandleReceiptRpc.Response HandleReceipt(HandleReceiptRpc.Request request)
        {
            if (!_server.TryGetPaidReceiptSku(request.Receipt, out var skuId))
                throw new MetaEngineException("Receipt is not paid.");

            var command = new InAppPurchaseCommand
            {
                SkuId = skuId,
                LocalizedIsoCurrencyCode = request.LocalizedIsoCurrencyCode,
                LocalizedPrice = request.LocalizedPrice
            };
            var execute = new ExecuteCommandRpc.Request(request.Receipt, (byte)SerializationFormat.Json,
                nameof(InAppPurchaseCommand), JsonSerializer.Instance.SerializeToByteArray(command));
            var result = (ExecuteCommandRpc.Response)SendToGateway(execute);
            return new HandleReceiptRpc.Response { Transaction = result.Transaction };
        }

        private object SendToGateway(object request)
        {
            var gateway = _gateway;
            lock (gateway)
                return gateway.Send<object, object>(request).GetAwaiter().GetResult();
        }

        private void BindGateway(TestKitGatewayTransport gateway)
        {
            if (_gateway != null)
                _gateway.OnNotification -= Push;
            _gateway = gateway;
            if (_gateway != null)
                _gateway.OnNotification += Push;
        }

        private void Push(object notification, DateTime sentAt)
        {
            var request = new NotificationRpc.Request
            {
                PlayerId = PlayerId.TryGet(out var playerId) ? playerId.Value : null,
                Notification = new NotificationDto
                {
                    Message = ModelToDtoConverter.CreateCustomObjectDto(MsgPackSerializer.Instance, _server.TypeRegistry, notification),
                    SendTime = sentAt.Ticks
                }
            };
            Send(Talvitec.Meta.Engine.Api.Protocol.PlayerNotification.RequestId.Value, SerializationFormat.Msgpack,
                RpcCode.PlayerNotification, MsgPackSerializer.Instance.SerializeToByteArray(request));
        }

        internal void Send(int requestId, SerializationFormat format, RpcCode rpcCode, byte[] body)
        {
            var message = new byte[HeaderLength + body.Length];
            BinaryPrimitives.WriteInt32LittleEndian(message, requestId);
            message[4] = (byte)format;
            BinaryPrimitives.WriteInt16LittleEndian(message.AsSpan(5), (short)rpcCode);
            body.CopyTo(message, HeaderLength);

            var payload = _compression == ChannelCompression.Lz4 ? EncodeLz4(message) : message;
            var lengthBytes = new byte[4];
            BinaryPrimitives.WriteInt32LittleEndian(lengthBytes, payload.Length);
            lock (_writeLock)
            {
                _stream.Write(lengthBytes);
                _stream.Write(payload);
                _stream.Flush();
            }
        }

        private static ISerializer SerializerOf(SerializationFormat format)
        {
            return format == SerializationFormat.Json ? JsonSerializer.Instance : MsgPackSerializer.Instance;
        }

        /// <summary>
        /// LZ4 payload: the raw length (int32 LE), then one LZ4 block.
        /// </summary>
        private static byte[] EncodeLz4(byte[] message)
        {
            var buffer = new byte[4 + LZ4Codec.MaximumOutputSize(message.Length)];
            BinaryPrimitives.WriteInt32LittleEndian(buffer, message.Length);
            var encodedLength = LZ4Codec.Encode(message, buffer.AsSpan(4), LZ4Level.L00_FAST);
            return buffer.AsSpan(0, 4 + encodedLength).ToArray();
        }

        private static byte[] DecodeLz4(byte[] payload)
        {
            var decoded = new byte[BinaryPrimitives.ReadInt32LittleEndian(payload)];
            if (LZ4Codec.Decode(payload.AsSpan(4), decoded) != decoded.Length)
                throw new InvalidDataException("Malformed LZ4 frame.");
            return decoded;
        }
    }
}
