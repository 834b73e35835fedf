// Stands in for the game's meta server: it listens on loopback for GatewayTransport connections,
// authorizes through 006's AuthService and answers through 003's TestKitGatewayTransport, one per
// player, kept for as long as the server runs; lobbies and players' names are one store for all players.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Talvitec.Meta.Engine.Api.Commons.Serialization.Json;
using Talvitec.Meta.Engine.Api.Protocol;
using Talvitec.Meta.Engine.Api.Protocol.Auth;
using Talvitec.Meta.Engine.Client;
using Talvitec.Meta.Engine.Commons;
using Talvitec.Meta.Engine.Commons.Serialization;
using Talvitec.Meta.Engine.Core.Auth;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Meta.Engine.Core.Engine.Persistence.InMemory;
using Talvitec.Meta.Engine.Core.Scripts;
using Talvitec.Meta.Engine.TestKit;

namespace MetaServer
{
    public sealed class GatewayServer : IDisposable
    {
        private static readonly ILog Log = LogManager.Create<GatewayServer>();

        private readonly TcpListener _listener;
        private readonly Versioned<GameConfig> _gameConfig;
        private readonly IScriptEngineFactory _scriptEngineFactory;
        private readonly CommandsExecutor _commandsExecutor = new CommandsExecutor();
        private readonly HooksExecutor _hooksExecutor = new HooksExecutor();
        private readonly AuthService _authService =
            new AuthService(new InMemoryAuthRepository(), new AuthTokenService(AuthTokenSettings.Generate()));
        private readonly Dictionary<PlayerId, (TestKitGatewayTransport Transport, TestKitGatewayTransportOptions Options)> _gateways = new();
        private readonly Dictionary<string, string> _paidReceipts = new();
        private readonly List<GatewayConnection> _connections = new();

        public GatewayServer(int port, Versioned<GameConfig> gameConfig, IScriptEngineFactory scriptEngineFactory)
        {
            _gameConfig = gameConfig;
            _scriptEngineFactory = scriptEngineFactory;
            // The 009 commands' handlers live in this program; the engine's own come after them.
            _commandsExecutor.AddHandlersFrom(typeof(GatewayServer));
            _commandsExecutor.AddDefaultHandlers();
            _hooksExecutor.AddHooksFrom(typeof(GatewayServer));
            _listener = new TcpListener(IPAddress.Loopback, port);
            Lobbies = new LobbyStore(this);
            Profiles = new PlayerProfiles(this);
            Matchmaking = new Matchmaking(this, gameConfig);
        }

        public Matchmaking Matchmaking { get; }

        public ITypeRegistry TypeRegistry { get; } = new DefaultTypeRegistry();

        public LobbyStore Lobbies { get; }

        public PlayerProfiles Profiles { get; }

        /// <summary>
        /// The port listened on; with port 0 the system picks a free one at Start.
        /// </summary>
        public int Port => ((IPEndPoint)_listener.LocalEndpoint).Port;

        public void Start()
        {
            _listener.Start();
            new Thread(AcceptLoop) { Name = "meta-server-accept", IsBackground = true }.Start();
            Log.I($"Meta server listening (port={Port})");
        }

        /// <summary>
        /// A test's own call: a purchase with this receipt is granted as a purchase of the SKU.
        /// </summary>
        public void SetReceiptPaid(string receipt, string skuId)
        {
            lock (_paidReceipts) _paidReceipts[receipt] = skuId;
        }

        public bool TryGetPaidReceiptSku(string receipt, out string skuId)
        {
            lock (_paidReceipts) return _paidReceipts.TryGetValue(receipt ?? string.Empty, out skuId);
        }

        public bool IsOnline(PlayerId playerId)
        {
            lock (_connections)
                return _connections.Any(c => c.PlayerId.TryGet(out var id) && id.Equals(playerId));
        }

        /// <summary>
        /// A known internal token finds its player; an unknown one makes a new player when the
        /// client asks for it.
        /// </summary>
        public AuthorizeRpc.Response Authorize(AuthorizeRpc.Request request)
        {
            var factors = DtoToModel.ToModel(request.AuthFactors);
            IAuthResult result;
            lock (_authService)
            {
                result = _authService.AuthExist(factors).GetAwaiter().GetResult();
                if (result is PlayerNotFound && request.CreateNewProfileIfNotFound)
                    result = _authService.AuthNewPlayer(factors).GetAwaiter().GetResult();
            }

            switch (result)
            {
                case Authorized authorized:
                    return new AuthorizeRpc.Response
                    {
                        Authorized = new AuthorizeRpc.AuthorizedResponse
                        {
                            PlayerId = authorized.PlayerId.Value,
                            AuthToken = authorized.AuthToken.Value,
                            UsedFactors = authorized.UsedFactors
                                .Select(f => f.Accept(AuthFactorToRequestConverter.Instance))
                                .ToArray()
                        }
                    };
                case AmbiguousPlayers _:
                    return new AuthorizeRpc.Response { Ambiguous = new AuthorizeRpc.AmbiguousResponse() };
                default:
                    throw new MetaEngineException(ErrorCode.AuthPlayerNotFound, "Player not found.");
            }
        }

        public (TestKitGatewayTransport Transport, TestKitGatewayTransportOptions Options) GatewayOf(PlayerId playerId)
        {
            lock (_gateways)
            {
                if (!_gateways.TryGetValue(playerId, out var gateway))
                    _gateways.Add(playerId, gateway = CreateGateway());
                return gateway;
            }
        }

        public (TestKitGatewayTransport Transport, TestKitGatewayTransportOptions Options) CreateGateway()
        {
            var options = new TestKitGatewayTransportOptions
            {
                ConnectionTime = TimeSpan.Zero,
                LagTime = new Range<TimeSpan>(TimeSpan.Zero, TimeSpan.Zero),
                GameConfig = _gameConfig,
                // Every version is saved, so a player found again after a reconnect is whole.
                PlayerSnapshotStep = 1
            };
            var transport = new TestKitGatewayTransport(_commandsExecutor, _hooksExecutor, JsonSerializer.Instance,
                _scriptEngineFactory, options);
            transport.Connect().GetAwaiter().GetResult();
            return (transport, options);
        }

        public void Remove(GatewayConnection connection)
        {
            lock (_connections) _connections.Remove(connection);
        }

        public void Dispose()
        {
            _listener.Stop();
            Matchmaking.Rooms.Dispose();
            lock (_connections)
                foreach (var connection in _connections.ToList())
                    connection.Close();
        }

        private void AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = _listener.AcceptTcpClient();
                }
                catch (Exception e) when (e is SocketException || e is ObjectDisposedException || e is InvalidOperationException)
                {
                    return;
                }

                var connection = new GatewayConnection(this, client);
                lock (_connections) _connections.Add(connection);
                new Thread(connection.Run) { Name = "meta-server-connection", IsBackground = true }.Start();
            }
        }
    }
}
