/*
 * Simulates the gateway in-process for tests. Connect, and each Send or Ping, first waits a delay
 * taken from the options; Send and Ping also require a prior Connect. Requests are dispatched by
 * runtime type to handlers. Player, command and transaction handlers require an earlier
 * AuthorizeRpc request, which starts a PlayerSession backed by in-memory repositories and the
 * injected executors. Request types not matched here go to the lobby simulator, and server pushes
 * are raised through FireNotification.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Talvitec.Meta.Engine.Commons;
using Talvitec.Meta.Engine.Commons.Serialization;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Commons.Threading;
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Meta.Engine.Core.Engine.Persistence;
using Talvitec.Meta.Engine.Core.Engine.Persistence.InMemory;
using Talvitec.Meta.Engine.Core.Engine.Serialization;
using Talvitec.Meta.Engine.Core.Engine.Services;
using Talvitec.Meta.Engine.Api.Protocol.Auth;
using Talvitec.Meta.Engine.Api.Protocol.Config;
using Talvitec.Meta.Engine.Api.Protocol.Player;
using Talvitec.Meta.Engine.Core.Scripts;
using Talvitec.Meta.Engine.Transport;
using Talvitec.Meta.Engine.TestKit.Lobby;
using GameConfig = Talvitec.Meta.Engine.Core.Engine.Model.GameConfig;
using Version = Talvitec.Meta.Engine.Core.Engine.Model.Version;


namespace Talvitec.Meta.Engine.TestKit
{
    public class TestKitGatewayTransport : IGatewayTransport
    {
        /// <summary>
        /// Raised by FireNotification with the notification object and its send time.
        /// </summary>
        public event Action<object, DateTime> OnNotification;


        private readonly TestKitGatewayTransportOptions _options;
        private readonly CommandsExecutor _commandsExecutor;
        private readonly HooksExecutor _hooksExecutor;
        private readonly InMemoryGameConfigRepository _gameConfigRepository;
        private readonly InMemoryPlayersRepository _playersRepository;
        private readonly ISerializer _serializer;
        private readonly IScriptEngineFactory _scriptEngineFactory;
        private readonly TestKitGatewayTransportLobby _lobbySimulator;
        
        /// <summary>
        /// Set by each authorization that carries an Authorized part, replacing any earlier
        /// session; it stays null until then, which EnsureAuthorized and AuthorizedPlayerId check.
        /// </summary>
        private volatile PlayerSession _playerSession;
        private volatile bool _connected;
        
        private readonly Random _rnd = new();
        /// <summary>
        /// Profiles registered by SetExternalPlayerPublicProfile and served to
        /// GetPlayerPublicProfile requests; registering the same id again replaces the entry.
        /// </summary>
        private readonly Dictionary<PlayerId, GetPlayerPublicProfileRpc.Response.Player> _playersPublicData = new();

        /// <summary>
        /// Times handed out by GetSystemDateTime requests in FIFO order; once the queue is empty
        /// the current UTC time is used, so a test can script the server clock.
        /// </summary>
        public readonly Queue<DateTime> TimeSequence = new();
        

        public TestKitGatewayTransport(
            CommandsExecutor commandsExecutor,
            HooksExecutor hooksExecutor,
            ISerializer serializer,
            IScriptEngineFactory scriptEngineFactory = null,
            TestKitGatewayTransportOptions options = null)
        {
            _options = options ?? new TestKitGatewayTransportOptions();
            _commandsExecutor = commandsExecutor;
            _hooksExecutor = hooksExecutor;
            _serializer = serializer;
            _scriptEngineFactory = scriptEngineFactory ?? new UnConfiguredScriptEngineFactory();
            // Seeded from the versioned config in the options; GetConfig and GetConfigChunk
            // requests look versions up here, and each session's config cache reads from it.
            _gameConfigRepository = new InMemoryGameConfigRepository(_options.GameConfig);
            _playersRepository = new InMemoryPlayersRepository();
            // The lobby simulator gets this transport and handles any request type that
            // HandleRequest does not match.
            _lobbySimulator = new TestKitGatewayTransportLobby(this);
        }
        
        public ITestKitLobbyExternalApi LobbyExternalApi => _lobbySimulator;
        
        public bool Connected => _connected;
        
        public PlayerId AuthorizedPlayerId
        {
            get
            {
                // Throws InvalidOperationException here, whereas handlers that need a session
                // throw MetaEngineException.
                if (_playerSession == null)
                    throw new InvalidOperationException("Player does not authorized yet.");
                return _playerSession.PlayerId;
            }
        }

        public bool SuppressNotifications { get; set; }


        public async Task Connect()
        {
            // The delay comes before the optional failure, so a failing Connect still takes
            // ConnectionTime and leaves Connected false.
            await Task.Delay(_options.ConnectionTime);
            if (_options.ConnectionException.TryGet(out var exception))
                throw exception;
            _connected = true;
        }

        public void Disconnect()
        {
            // Only clears the flag; the player session is kept, so after a new Connect the earlier
            // authorization still applies.
            _connected = false;
        }

        public async Task Ping()
        {
            EnsureConnected();
            await Task.Delay(GetLagTime());
        }

        public void SetExternalPlayerPublicProfile(PlayerId playerId, string name, bool isOnline, Bundle publicData)
        {
            _playersPublicData[playerId] = new GetPlayerPublicProfileRpc.Response.Player
            {
                Id = playerId.Value,
                Name = name,
                IsOnline = isOnline,
                Data = ModelToDtoConverter.CreateBundleSnapshotDto(publicData.CreateSnapshot())
            };
        }

        public async Task<TResponse> Send<TRequest, TResponse>(TRequest request, TimeSpan? requestTimeout = null)
        {
            EnsureConnected();
            await Task.Delay(GetLagTime());
            // The handler's result is cast to TResponse, so asking for the wrong response type
            // raises InvalidCastException.
            return (TResponse)HandleRequest(request);
        }
        
        private object HandleRequest<TRequest>(TRequest request)
        {
            switch (request)
            {
                case AuthorizeRpc.Request _: 
                    return HandleAuthRequest();
                
                case BindRpc.Request _: 
                    return HandleBindRequest();
                
                case GetPlayerRpc.Request _: 
                    return HandleGetPlayerRequest();

                case ExecuteCommandRpc.Request execCommand: 
                    return HandleExecuteCommandRequest(execCommand);
                
                case GetConfigRpc.Request getConfig:
                    return HandleGetConfigRequest(getConfig);
                    
                case GetConfigChunkRpc.Request req:
                    return HandleGetConfigChunkRequest(req);

                case GetPlayerPublicProfileRpc.Request req: 
                    return HandleGetPlayerPublicProfileRpc(req);

                case GetSystemDateTimeRpc.Request _: 
                    return HandleGetSystemDateTime();

                case GetTransactionRpc.Request getTransaction: 
                    return HandleGetTransactionRequest(getTransaction);
                
                case FindTransactionRpc.Request findTransaction: 
                    return HandleFindTransactionRequest(findTransaction);

                default:
                    // Reached for every request type not listed above; if the lobby simulator
                    // returns nothing either, the request is rejected.
                    if (_lobbySimulator.HandleRequest(request).TryGet(out var result))
                        return result;
                    throw new InvalidOperationException($"Unexpected request: {typeof(TRequest)}");
            }
        }

        private AuthorizeRpc.Response HandleAuthRequest()
        {
            var authResponse = _options.AuthResponse;
            // A response without Authorized starts no session, so later player requests keep
            // failing until an authorization does carry it.
            if (authResponse.Authorized != null)
            {
                _playerSession = PlayerSession.Start(
                    playerId: new PlayerId(authResponse.Authorized.PlayerId),
                    gameConfigCache: new TestKitGameConfigCache(_gameConfigRepository),
                    playerNameGenerator: new DefaultPlayerNameGenerator(5),
                    playersRepository: _playersRepository,
                    scriptEnginePool: new SingleScriptEnginePool(_scriptEngineFactory),
                    playerNameUpdater: new TestKitPlayerNamesUpdater(_playersRepository),
                    new DefaultPlayerPublicProfileBuilder(),
                    commandsExecutor: _commandsExecutor,
                    hooksExecutor: _hooksExecutor,
                    saveSnapshotsQueue: new TestKitWorkQueue(),
                    savePlayerSnapshotStep: _options.PlayerSnapshotStep,
                    invalidateGameConfig: _options.InvalidatePlayerGameConfig);
            }
            // The configured response is returned unchanged whether or not a session was started.
            return authResponse;
        }

        private BindRpc.Response HandleBindRequest()
        {
            // Binding always reports failure.
            return new BindRpc.Response { IsSuccess = false };
        }

        private GetPlayerRpc.Response HandleGetPlayerRequest()
        {
            EnsureAuthorized();
            var playerSnapshotDto = ModelToDtoConverter.CreatePlayerSnapshotDto(_playerSession.GetPlayer(OperationSource.Client));
            return new GetPlayerRpc.Response
            {
                PlayerId = _playerSession.PlayerId.Value,
                PlayerSnapshot = playerSnapshotDto
            };
        }

        
        private ExecuteCommandRpc.Response HandleExecuteCommandRequest(ExecuteCommandRpc.Request execCommand)
        {
            EnsureAuthorized();
            var commandType = _commandsExecutor.GetCommandTypeByName(execCommand.CommandType);
            // The command type is resolved from its name, and the bytes are deserialized with the
            // injected serializer before the session runs the command as a client operation.
            var command = (ICommand) _serializer.Deserialize(commandType, execCommand.CommandBytes);
            // A blank or missing transaction id is replaced with a generated one, so a request
            // that sends none still runs under a transaction id.
            var transactionId = string.IsNullOrWhiteSpace(execCommand.TransactionId) 
                ? TransactionId.Generate()
                : new TransactionId(execCommand.TransactionId);
            var result = _playerSession.ExecuteCommand(OperationSource.Client, transactionId, command);
            var dto = ToDto(result);
            return new ExecuteCommandRpc.Response(dto);
        }

        private GetTransactionRpc.Response HandleGetTransactionRequest(GetTransactionRpc.Request request)
        {
            EnsureAuthorized();
            var result = _playerSession.GetTransaction(new TransactionId(request.TransactionId));
            var dto = ToDto(result);
            return new GetTransactionRpc.Response(dto);
        }
        
        private FindTransactionRpc.Response HandleFindTransactionRequest(FindTransactionRpc.Request request)
        {
            EnsureAuthorized();
            var result = _playerSession.FindTransaction(new TransactionId(request.TransactionId));
            if (result.TryGet(out var commandResult))
            {
                var dto = ToDto(commandResult);
                return new FindTransactionRpc.Response(dto);    
            }
            // A transaction that is not found yields a response without a transaction rather than
            // an exception.
            return new FindTransactionRpc.Response();
        }

        private GetConfigRpc.Response HandleGetConfigRequest(GetConfigRpc.Request getConfigRequest)
        {
            var config = _gameConfigRepository.GetGameConfig(new Version(getConfigRequest.Version));
            var configDto = ModelToDtoConverter.CreateGameConfigDto(config, internStrings: true);
            return new GetConfigRpc.Response { ConfigDto = configDto };
        }

        private GetConfigChunkRpc.Response HandleGetConfigChunkRequest(GetConfigChunkRpc.Request request)
        {
            var config = _gameConfigRepository.GetGameConfig(new Version(request.Version));
            var configDto = ModelToDtoConverter.CreateGameConfigDto(config, internStrings: true);
            // The whole config is serialized and compressed into one chunk, so ChunksCount is
            // always 1 and every call uses a new SplitId.
            var chunk = MsgPackSerializer.Instance.SerializeToByteArrayWithCompression(configDto);
            return new GetConfigChunkRpc.Response
            {
                SplitId = Guid.NewGuid().ToString(), 
                ChunksCount = 1,
                Chunk = chunk
            };
        }

        private GetPlayerPublicProfileRpc.Response HandleGetPlayerPublicProfileRpc(
            GetPlayerPublicProfileRpc.Request request)
        {
            var found = new List<GetPlayerPublicProfileRpc.Response.Player>();
            // Ids with no registered profile are skipped silently; found profiles keep the order
            // of the request.
            foreach (var playerId in request.PlayerId)
                if (_playersPublicData.TryGetValue(new PlayerId(playerId), out var playerPublicData))
                    found.Add(playerPublicData);
            return new GetPlayerPublicProfileRpc.Response { FoundPlayers = found.ToArray() };
        }

        private GetSystemDateTimeRpc.Response HandleGetSystemDateTime()
        {
            var now = TimeSequence.Count == 0 
                ? DateTime.UtcNow 
                : TimeSequence.Dequeue();
            return new GetSystemDateTimeRpc.Response { Ticks = now.Ticks };
        }

        public void Dispose()
        {
        }

        public void FireNotification<TNotification>(TNotification notification, DateTime? sentAt)
        {
            if (SuppressNotifications)
                return;
            // A missing sentAt is replaced with the current UTC time at the moment of firing.
            OnNotification?.Invoke(notification, sentAt ?? DateTime.UtcNow);
        }

        private TimeSpan GetLagTime()
        {
            var from = _options.LagTime.From.Ticks;
            var to = _options.LagTime.To.Ticks;
            var diff = to - from;
            // Draws the lag in [From, To). With the default 100 ms to 600 ms, from is 1,000,000
            // ticks and diff is 5,000,000, so the delay runs from 100 ms to just under 600 ms.
            var rndTicks = _rnd.Next((int) diff);
            return new TimeSpan(from + rndTicks);
        }

        private static Api.Protocol.Player.Transaction ToDto(CommandResult result)
        {
            // Maps a command result to the protocol transaction DTO; the execute, get and find
            // transaction handlers all share it.
            return new Api.Protocol.Player.Transaction(
                timestamp: result.ExecutionDateTime,
                gameConfigVersion: result.GameConfigVersion.Value,
                playerVersion: result.PlayerVersion.Value,
                events: ModelToDtoConverter.CreateEventsDto(result.Events)
            );
        }
        
        private void EnsureConnected()
        {
            if (_connected)
                return;
            throw new MetaEngineException("Client disconnected.");
        }

        private void EnsureAuthorized()
        {
            if (_playerSession == null)
                throw new MetaEngineException("Client not authorized.");
        }
    }
}
