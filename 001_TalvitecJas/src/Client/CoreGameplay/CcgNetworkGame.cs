/*
 * Runs one networked match on the client. While no game exists, each Service call polls the
 * server's events for the join; once it arrives, a Game is built and Play, Pause, Service and
 * MatchComplete are forwarded to it. The game's per-frame pipeline of ECS systems is assembled in
 * a fixed order by CreateGameSystems. That method also creates per-game shared objects: the hit
 * scans service, the scene hierarchy locator and the connection quality watcher. The modules and
 * HUD registration read these from fields, so they must be set before those steps run. Disposable
 * helpers collect in one list, which Destroy or an application quit releases, and Destroy also
 * disposes the server connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Talvitec.Analytics.Client;
using Talvitec.Jas.Client.Applications.Managers.DeveloperTools;
using Talvitec.Jas.Client.Applications.Managers.PlayerSettings;
using Talvitec.Jas.Client.Core.Aggregators;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.Core.Localizations;
using Talvitec.Jas.Client.CoreGameplay.Ecs;
using Talvitec.Jas.Client.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Client.CoreGameplay.Ecs.Services.Input;
using Talvitec.Jas.Client.CoreGameplay.Ecs.Systems;
using Talvitec.Jas.Client.Features.Camera;
using Talvitec.Jas.Client.Features.ConnectionQuality;
using Talvitec.Jas.Client.Features.Hud;
using Talvitec.Jas.Client.UI.SpawnPanel;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.MetaTutorial;
using Talvitec.Jas.Client.SceneManagement.LevelUpRewards;
using Talvitec.Jas.Client.UI;
using Talvitec.Jas.Client.UI.Minimap;
using Talvitec.Jas.Client.Utils;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Shared.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Hank;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Invisibility;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Leaper;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Puskar;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.TransportMode;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.UltraShield;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Agro;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Beacons;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DeltaCompression;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Events;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.GlobalEvents.GrantBeaconPointsToTeamGlobalEvent;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.GlobalEvents.ResetBeaconsGlobalEvent;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Rpc;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services.Network;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services.SystemEvents;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Systems;
using Talvitec.Jas.Shared.CoreGameplay.Rooms.GameModes;
using Talvitec.Jas.Shared.Exceptions;
using Talvitec.Jas.Shared.Hierarchy;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.Model;
using Talvitec.Jas.Shared.Performance;
using Services.ResourcesStorageService;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Jas.Client.Analytics;
using Talvitec.Jas.Client.CoreGameplay.Ecs.Features;
using Talvitec.Jas.Client.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Client.CoreGameplay.Features.Abilities;
using Talvitec.Jas.Client.CoreGameplay.Features.Abilities.Guidelines;
using Talvitec.Jas.Client.CoreGameplay.Features.CameraInfluences;
using Talvitec.Jas.Client.CoreGameplay.Features.Events;
using Talvitec.Jas.Client.CoreGameplay.Features.HitActions;
using Talvitec.Jas.Client.CoreGameplay.Features.ManageMemory;
using Talvitec.Jas.Client.CoreGameplay.Features.Weapons;
using Talvitec.Jas.Client.Features.CursorSystems;
using Talvitec.Jas.Client.Features.Hud.GameMessage;
using Talvitec.Jas.Shared;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemTurret;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Animation;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.EffectState;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.Teams;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Hierarchy;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Hits;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Interpolation;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Projectiles;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Role;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Scenario;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Scene;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Sound;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Time;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Tutorial;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.VisualEffects;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.ClipBasedWeapon;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Zones;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Systems.Client;
using Talvitec.Jas.Client.CoreGameplay.Features.Debug;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Debug;
using GameId = Talvitec.Jas.Shared.Model.GameId;

namespace Talvitec.Jas.Client.CoreGameplay
{
    public partial class CcgNetworkGame : ICcgGame
    {
        /// <summary>
        /// Selects which top HUD and minimap systems RegisterHudSystems adds. It is also passed to
        /// the network events provider, the Game, and the game messages HUD.
        /// </summary>
        private readonly GameMode _gameMode;
        private readonly string _gameMap;
        private readonly IStatisticsService _statisticsService;
        private readonly ITimeService _timeService;
        private readonly IScreenService _screenService;

        /// <summary>
        /// Reads the server's events. ServiceJoin calls it directly while no game exists; after the
        /// join, CreateGame wraps the same instance in a NetworkGameSystemEventsService, so the
        /// game keeps reading from this provider.
        /// </summary>
        private readonly CcgNetworkEventsProvider _networkEventsProvider;

        private readonly IAimSettings _aimSettings;
        private readonly IGameSettings _gameSettings;
        private readonly IViewService _viewService;
        private readonly IBattleHudService _battleHudService;
        private readonly IBotManager _botManager;
        private readonly ICameraManager _cameraManager;
        private readonly IPlayerActorReceiver _playerActorReceiver;
        private readonly IInputManager _inputManager;
        private readonly IFinishGameService _finishGameService;
        private readonly IClientWarmUpService _warmUpService;
        private readonly IAiBehaviourFactory _aiBehaviourFactory;
        private readonly ISoundService _soundService;
        private readonly IManagerPlayerSettings _playerSettings;
        private readonly IGuiManager _guiManager;

        /// <summary>
        /// Besides being handed to the Game and several HUD systems, these contexts supply the
        /// analytics client in the constructor. The client context's analytics client component
        /// must therefore be present before this object is built.
        /// </summary>
        private readonly Contexts _contexts;
        /// <summary>
        /// When present, CreateGameSystems adds a PerformanceModule using its deep-profile flag and
        /// report period. When None, the pipeline gets no profiling module.
        /// </summary>
        private readonly Maybe<PerformanceSettings> _trackPerformance;
        private readonly IInputEventsProvider _externalInputEventsProvider;
        private readonly IMinimapManager _minimapManager;
        private readonly IPerformanceService _performanceService;
        private readonly IAnalyticsClient _analyticsClient;

        /// <summary>
        /// Filled only while the pipeline is built, so it is empty before the join. It holds the
        /// hit scans service, then the effects common data, then whatever
        /// ClientPuskarAbilityGameModule adds to the list it receives.
        /// </summary>
        private readonly List<IDisposable> _disposableObjects = new List<IDisposable>();
        private readonly IResourceContextManager _resourceContextManager;
        private readonly IResourceSystem _resourceSystem;
        private readonly IProcessAggregatorsFactory _processAggregatorsFactory;
        private readonly IMatchResultsSettingsProvider _matchResultsSettingsProvider;
        private readonly ILocalizationManager _localization;
        private readonly IPlayerManagerHighLevel _playerManager;
        private readonly ICommonMetaData _commonMetaData;
        private readonly JasGameConfig _gameConfig;
        private readonly ICoreTutorialController _tutorialController;
        /// <summary>
        /// Not readonly because Destroy disposes it and sets it to null. Systems built earlier
        /// still hold the reference they were given.
        /// </summary>
        private IClientToServerConnection _connection;
        /// <summary>
        /// Assigned only in CreateGameSystems, from the same object that is added to the pipeline.
        /// RegisterHudSystems reads it for the disconnect and menu HUD, so it is null until the
        /// pipeline build has reached that point.
        /// </summary>
        private IGameConnectionQualityService _gameConnectionQualityService;
        /// <summary>
        /// Stays None until ServiceJoin sees a CcgClientConnected event. Until then, Play, Pause
        /// and MatchComplete do nothing, and Service keeps polling for the join.
        /// </summary>
        private Maybe<Game> _game = Maybe<Game>.None;
        /// <summary>
        /// Built from whichever scene is current when the pipeline is built. That happens before
        /// the explicit modules run, because EnvironmentClientModule receives it; the minimap, aim
        /// and HUD spawn systems receive it too.
        /// </summary>
        private HierarchyLocator _sceneHierarchyLocator;

        private static readonly ILog Log = LogManager.CreateLog<CcgNetworkGame>();
        /// <summary>
        /// Batch sizes of the shared hit scans service: commands per batch for line casts and
        /// sphere casts, and the fewest commands one job takes.
        /// </summary>
        private const int MaxLineCastsBatchSize = 64;
        private const int MaxSphereCastsBatchSize = 64;
        private const int MinHitScanCommandsPerJob = 8;
        /// <summary>
        /// Frames a client shot may lag behind the frame it is stamped with.
        /// </summary>
        private const int MaxShootFrameDiff = 10;
        /// <summary>
        /// Seconds an ability activation waits for the server's confirmation.
        /// </summary>
        private const float AbilityActivationRequestTimeout = 1f;
        /// <summary>
        /// Seconds a client hit is kept before it counts as obsolete.
        /// </summary>
        private const float ObsoleteHitTime = 1f;
        /// <summary>
        /// Seconds a remote entity is extrapolated past its last known state.
        /// </summary>
        private const float MaxExtrapolationTime = 0.5f;
        /// <summary>
        /// Created per pipeline build. LoadGameModulesExplicitly passes this field to the Leaper
        /// and BigTurretBoss modules, so it must be assigned before that call, or those modules
        /// would receive null on the first build.
        /// </summary>
        private HitScansService _hitScansService;

        /// <summary>
        /// Only stores its arguments and creates helpers: the minimap manager, the network events
        /// provider, the AI behaviour factory and the performance service. No events are read and
        /// no game is built until Service runs.
        /// </summary>
        public CcgNetworkGame(
            Maybe<GameId> gameId,
            GameMode gameMode,
            string gameMap,
            PlayerId playerId,
            string playerName,
            JasGameConfig gameConfig,
            IStatisticsService statisticsService,
            IClientToServerConnection connection,
            ITimeService timeService,
            IScreenService screenService,
            IAimSettings aimSettings,
            IGameSettings gameSettings,
            IViewService viewService,
            IBattleHudService battleHudService,
            IBotManager botManager,
            IPlayerActorReceiver playerActorReceiver,
            ICameraManager cameraManager,
            IInputManager inputManager,
            IFinishGameService finishGameService,
            IClientWarmUpService warmUpService,
            ISoundService soundService,
            IManagerPlayerSettings playerSettings,
            IInputEventsProvider externalEventProviders,
            IGuiManager guiManager,
            IResourceSystem resourceSystem,
            IResourceContextManager resourceContextManager,
            IProcessAggregatorsFactory processAggregatorsFactory,
            IMatchResultsSettingsProvider matchResultsSettingsProvider,
            ILocalizationManager localization,
            IPlayerManagerHighLevel playerManager,
            Contexts contexts,
            Maybe<PerformanceSettings> trackPerformance,
            ICommonMetaData commonMetaData,
            ICoreTutorialController tutorialController)
        {
            _gameMode = gameMode;
            _gameMap = gameMap;
            _gameConfig = gameConfig;
            _connection = connection;
            _statisticsService = statisticsService;
            _timeService = timeService;
            _screenService = screenService;
            _aimSettings = aimSettings;
            _gameSettings = gameSettings;
            _viewService = viewService;
            _battleHudService = battleHudService;
            _trackPerformance = trackPerformance;
            _botManager = botManager;
            _commonMetaData = commonMetaData;
            _tutorialController = tutorialController;
            _playerActorReceiver = playerActorReceiver;
            _cameraManager = cameraManager;
            _inputManager = inputManager;
            _finishGameService = finishGameService;
            _warmUpService = warmUpService;
            _soundService = soundService;
            _playerSettings = playerSettings;
            _externalInputEventsProvider = externalEventProviders;
            _guiManager = guiManager;
            _contexts = contexts;
            // Read once here; the performance service created at the end of the constructor stores
            // its reports through this client.
            _analyticsClient = contexts.client.analyticsClient.analyticsClient;
            _resourceSystem = resourceSystem;
            _resourceContextManager = resourceContextManager;
            _processAggregatorsFactory = processAggregatorsFactory;
            _matchResultsSettingsProvider = matchResultsSettingsProvider;
            _localization = localization;
            _playerManager = playerManager;
            // Created here rather than injected. The single instance is shared by the HUD spawn
            // systems and the minimap HUD.
            _minimapManager = new MinimapManager();

            // Puts the sound service on the client context, so systems that reach it through the
            // context use the same instance as the ones given _soundService directly.
            contexts.client.SetSoundService(_soundService);

            // The room limits and wait times from the game settings are cast to int for the
            // provider. It also receives the GUI manager, the localization and a checksum computed
            // from the contexts.
            _networkEventsProvider = new CcgNetworkEventsProvider(
                gameId,
                gameMode,
                gameMap,
                playerId, playerName,
                (int) gameSettings.MinPlayersInRoom,
                (int) gameSettings.MaxPlayersInRoom,
                (int) gameSettings.WaitPlayersTimeSeconds,
                (int) gameSettings.OpenToJoinTimeSeconds,
                _connection,
                guiManager,
                localization,
                contexts.GetContextsCheckSum()
            );
            // The AI factory loads from the resource context named "battleResourcesContext". The
            // same name is used by the weapon meta loader and the reward screen queue.
            _aiBehaviourFactory = new AiUnityBehaviourFactory(contexts, _gameConfig, _resourceContextManager, "battleResourcesContext");
            _performanceService = new PerformanceService(_contexts, new AnalyticsPerformanceStorage(_analyticsClient));
            // With this handler, a quit before Destroy still releases the disposables. Destroy
            // unsubscribes first, so a quit after Destroy no longer reaches this object.
            ApplicationQuitEventProvider.AppQuit += OnAppQuit;
        }

        /// <summary>
        /// Forwarded only after the join. A call made before it is dropped and is not replayed once
        /// the game exists.
        /// </summary>
        public void Play()
        {
            if (_game.TryGet(out var game))
            {
                game.Play();
            }
        }

        public void Pause()
        {
            if (_game.TryGet(out var game))
            {
                game.Pause();
            }
        }

        /// <summary>
        /// Called by the owner once per frame. On the call whose ServiceJoin creates the game, the
        /// game is only initialised, so its first Execute comes on the following call.
        /// </summary>
        public void Service()
        {
            if (_game.TryGet(out var game))
            {
                // Pool cleanup runs ahead of Execute, and only once a game exists.
                _viewService.CleanupPools();
                game.Execute();
            }
            else
            {
                ServiceJoin();
            }
        }


        /// <summary>
        /// Like Play and Pause, ignored before the join. After it, the end result goes straight to
        /// the game.
        /// </summary>
        public void MatchComplete(EndGameResult endGameResult)
        {
            if (_game.TryGet(out var game))
            {
                game.MatchComplete(endGameResult);
            }
        }

        /// <summary>
        /// Releases only the disposables, leaving the game and the connection to Destroy. Because
        /// Dispose clears the list, a later Destroy does not dispose the same objects twice.
        /// </summary>
        private void OnAppQuit()
        {
            Dispose();
        }

        /// <summary>
        /// Steps in order: unsubscribe from quit, flush performance data, release the disposables,
        /// destroy the game, then dispose the connection. When no game was created, the last two
        /// steps become disposing the connection and throwing.
        /// </summary>
        public void Destroy()
        {
            ApplicationQuitEventProvider.AppQuit -= OnAppQuit;
            // Runs even when the join never happened, since the performance service is created in
            // the constructor.
            _performanceService.Flush();
            Dispose();
            // Throws when no connection event ever arrived. In that case the disposables are
            // already released, and the connection is disposed before throwing.
            if (_game.TryGet(out var game))
            {
                game.Destroy();
            }
            else
            {
                _connection?.Dispose();
                _connection = null;
                throw new JasException(this + $". Not found game");
            }

            // In the normal path, the connection is disposed only after game.Destroy has run. The
            // null check also covers a connection that was passed in as null.
            if (_connection != null)
            {
                _connection.Dispose();
                _connection = null;
            }
        }

        /// <summary>
        /// Disposes objects in the order they were added, then clears the list, so a second call
        /// does nothing. If one Dispose throws, the loop stops and the list is not cleared, leaving
        /// the remaining objects undisposed.
        /// </summary>
        private void Dispose()
        {
            foreach (var disposable in _disposableObjects)
            {
                disposable.Dispose();
            }

            _disposableObjects.Clear();
        }


        /// <summary>
        /// Looks in one batch of events for the join. Events before the first CcgClientConnected
        /// are dropped; that event and every event after it in the batch are kept in order for the
        /// new game. A batch without such an event builds nothing, and the next Service call polls
        /// again.
        /// </summary>
        private void ServiceJoin()
        {
            var networkEvents = _networkEventsProvider.ReceiveNetworkEvents();

            CcgActorId playerActorId = null;
            var gameId = default(GameId);
            List<ICcgSystemEvent> channelConnectionEvents = null;

            // For a batch [A, Connected, B, C], the list becomes [Connected, B, C] and A is lost.
            // A second CcgClientConnected later in the batch replaces the game id and actor id and
            // is added to the list as well.
            foreach (var networkEvent in networkEvents)
            {
                if (networkEvent is CcgClientConnected clientConnected)
                {
                    gameId = clientConnected.GameId;
                    playerActorId = clientConnected.ActorId;
                    channelConnectionEvents ??= new List<ICcgSystemEvent>();
                    channelConnectionEvents.Add(clientConnected);
                }
                else if (channelConnectionEvents != null)
                {
                    channelConnectionEvents.Add(networkEvent);
                }
            }

            if (channelConnectionEvents == null)
            {
                return;
            }

            // The receiver gets the player's actor id before CreateGame and Init run.
            _playerActorReceiver.ReceivePlayerActor(playerActorId);
            var game = CreateGame(
                gameId,
                playerActorId,
                channelConnectionEvents
            );

            // Init runs before the game is stored. If it throws, _game stays None and the next
            // Service call waits for another join; the events of this batch are not kept.
            game.Init();

            _game = Maybe.Some(game);
            
            // Sent once per successful join, with the battle id, the map and the time-service time
            // since start converted to double.
            _analyticsClient.CreateEvent("player_connected_to_game")
                .Set("battle_id", gameId.Value)
                .Set("map", _gameMap)
                .Set("time_in_battle_seconds", (double) _timeService.TimeSinceStart)
                .Complete();
        }

        /// <summary>
        /// The events service starts with an empty array plus the events kept since the connection,
        /// and reads later events from the shared provider. The Game receives a factory instead of
        /// a finished pipeline: the lambda builds the pipeline from the contexts it is given,
        /// reusing the events service created here.
        /// </summary>
        private Game CreateGame(
            GameId gameId,
            CcgActorId playerActorId,
            IEnumerable<ICcgSystemEvent> eventsSinceConnection)
        {
            // Dereferences playerActorId, so a connection event that carried a null actor id
            // throws here before any game exists.
            Log.Info($"Create new game (game_id={gameId.Value},player_actor_id={playerActorId.Value})");

            var eventsProvider = new NetworkGameSystemEventsService(
                _networkEventsProvider,
                Array.Empty<ICcgSystemEvent>(),
                eventsSinceConnection);
            
            return new Game(gameId, _gameMode, _gameMap, playerActorId,
                (contexts) =>
                    CreateGameSystems(
                        gameId,
                        contexts,
                        playerActorId,
                        _gameSettings,
                        eventsProvider
                    ),
                _timeService,
                _statisticsService,
                _contexts
            );
        }

        /// <summary>
        /// Builds the pipeline of one game. The phases run in this order every frame: server state
        /// and system events in, meta loading, player input, spawns and views, abilities, weapons
        /// and hits, physics and interpolation, camera, HUD and aim, sending to the server, and the
        /// end-of-frame cleanup. The hit scans service, the scene locator and the connection
        /// quality service are created here, before the modules that read them.
        /// </summary>
        private ClientExecutionPipeline CreateGameSystems(
            GameId gameId,
            Contexts contexts,
            CcgActorId playerActorId,
            IGameSettings settings,
            ISystemEventsService eventsService)
        {
            var modules = new List<IExecutionPipelineModule>();
            if (_trackPerformance.TryGet(out var performanceSettings))
            {
                modules.Add(new PerformanceModule(_performanceService, performanceSettings.deepProfile,
                    performanceSettings.reportPeriod));
            }

            // The pipeline receives the game id, the contexts and the optional profiling module.
            // Systems are then appended with Add in the order they run each frame.
            var executionPipeline = new ClientExecutionPipeline(gameId, contexts, modules);
            var gameBuilder = new ClientGameBuilder();

            // Created for each build and registered for disposal. The developer console gets the
            // same instance through a static property, which each new build overwrites.
            _hitScansService = new HitScansService(MaxLineCastsBatchSize, MaxSphereCastsBatchSize, MinHitScanCommandsPerJob);
            _disposableObjects.Add(_hitScansService);
            GameDeveloperConsoleContext.HitScansService = _hitScansService;
            _sceneHierarchyLocator = HierarchyLocator.CreateFromCurrentScene();
            // One object plays two roles: it is added to the pipeline as a system, and it is the
            // connection quality service handed to input, AI, physics and the HUD.
            var connectionQuality = new GameConnectionQualityWatchSystem(contexts, _connection, _performanceService);
            _gameConnectionQualityService = connectionQuality;

            // One interpolation manager is shared by the service locator, the input system, the
            // interpolation system and the physics module, so they all use the same instance.
            var interpolationManager = new ClientInterpolationManager();
            // The service locator hands the game's services to the scene's behaviour tasks (the
            // tutorial's and the bots') and to the views.
            contexts.serviceLocator.SetBotManager(_botManager);
            contexts.serviceLocator.SetAiBehaviourFactory(_aiBehaviourFactory);
            contexts.serviceLocator.SetAnalyticsClient(_analyticsClient);
            contexts.serviceLocator.SetHierarchyLocator(_sceneHierarchyLocator);
            contexts.serviceLocator.SetInterpolationManager(interpolationManager);
            contexts.serviceLocator.SetTutorialEventsHistory(new TutorialEventsHistory());
            // The effect id factory is shared by both shooting systems and the hit visualizer. The
            // projectile id factory is shared by the two shooting systems.
            var effectIdFactory = new EffectIdFactory();
            var projectileIdFactory = new ProjectileIdFactory();
            var randomService = new DefaultRandomService();
            // Shared by the effect controllers factory and by the particle spawn and update
            // systems, and released with the other disposables.
            var effectsCommonData = new EapSystemsCommonData();
            _disposableObjects.Add(effectsCommonData);
            var effectControllersFactory = new EffectControllersFactory(_resourceContextManager,
                _processAggregatorsFactory, effectsCommonData);
            var guidelineParent = new AbilityGuidelineParent();

            // Modules register their systems into the builder; the builder places them below.
            LoadGameModulesExplicitly(contexts, gameBuilder);
            // The explicit modules run first and find _hitScansService and _sceneHierarchyLocator
            // already set. Modules found by reflection register into the same builder afterwards.
            LoadGameModulesImplicitly(gameBuilder, contexts);

            // Server state and system events in; the connection quality counts the frame's state.
            executionPipeline.Add(new ProcessSystemEventsSystem(contexts, eventsService, _timeService));
            // Applies received server state after the system events are processed. The connection
            // quality watcher comes next, so it sees this frame's state.
            executionPipeline.Add(new ClientHandleDeltaNetSyncSystem(contexts));
            executionPipeline.Add(connectionQuality);
            executionPipeline.Add(new ClientRegisterActorSystem(contexts, playerActorId));
            executionPipeline.Add(new TimeSystem<ClientContext, ClientEntity>(contexts.client, _timeService, playerActorId));
            executionPipeline.Add(new ClientMatchStateTracker(contexts));
            executionPipeline.Add(new ClientHandleBossDefeatedEventSystem(contexts));
            executionPipeline.Add(new ClientHandleBossDamageRewardEventSystem(contexts));

            // Meta data of the map, the characters, weapons and abilities.
            LoadMetaDataFromClientResources(contexts, _commonMetaData.NextMetaId, executionPipeline, gameBuilder, _resourceSystem);
            executionPipeline.Add(new LoadAbilitiesSettingsSystem(contexts, _resourceContextManager));
            executionPipeline.Add(new ClientEffectsAsParticlesPreloaderSystem(contexts, effectControllersFactory));
            executionPipeline.Add(new ScenarioInitSystem(contexts));
            executionPipeline.Add(new SceneSubViewInitSystem(contexts));
            // Systems that modules registered for frame preparation run here: after the meta load
            // and scene init, and before player input.
            gameBuilder.EmbedPrepareFrameSystems(executionPipeline);

            // Player input.
            executionPipeline.Add(new InputUpdateSystem(_inputManager, connectionQuality));
            executionPipeline.Add(new ClientPollInputEventsSystem(contexts, _externalInputEventsProvider));
            executionPipeline.Add(new ClientCheatInputSystem(contexts, _connection));
            executionPipeline.Add(ClientBotSystems.Create(contexts, _botManager));
            // Receives the shared interpolation manager, the same one ClientInterpolationSystem
            // uses later in the frame.
            executionPipeline.Add(new ClientInputSystem(contexts, playerActorId, _timeService, interpolationManager,
                MaxShootFrameDiff));
            // The ability button's release sets this frame's input event, which the next system applies.
            executionPipeline.Add(guidelineParent);
            executionPipeline.Add(new AbilityGuidelineSystem(contexts, _timeService, guidelineParent));
            executionPipeline.Add(new ClientApplyPlayerInputSystem(contexts, playerActorId));
            executionPipeline.Add(new WeaponSwitchingSystem(contexts));

            // Spawns and views.
            executionPipeline.Add(new ClientCharacterSpawnSystem(contexts, _gameConfig, _viewService, playerActorId));
            executionPipeline.Add(new ClientWeaponSpawnSystem(contexts, _gameConfig, playerActorId, _viewService));
            executionPipeline.Add(new ClientSpawnDropItemSystem(contexts));
            executionPipeline.Add(new ClientSpawnDropItemTurretSystem(contexts));
            // Module spawn systems come after the built-in spawns and before CreateViewSystem, so
            // entities they spawn exist when views are created this frame.
            gameBuilder.EmbedSpawnSystems(executionPipeline);
            executionPipeline.Add(new CreateViewSystem(contexts, _viewService));
            executionPipeline.Add(new ClientHierarchyMountSystem(contexts));
            executionPipeline.Add(new WeaponMountDeviceInitSystem(contexts, _aimSettings));
            executionPipeline.Add(new AiClientAddSightSystem(contexts));
            executionPipeline.Add(new ClientFinishWarmUpSystem(contexts, _warmUpService));
            // Module systems tied to the end of the warm-up run right after
            // ClientFinishWarmUpSystem.
            gameBuilder.EmbedOnFinishWarmUpSystems(executionPipeline);

            // Abilities.
            gameBuilder.EmbedInitAbilities(executionPipeline);
            executionPipeline.Add(new ClientAbilityInputSystem(contexts, AbilityActivationRequestTimeout));
            executionPipeline.Add(new ClientActivateWithConfirmationSystem(contexts, _timeService));
            executionPipeline.Add(new ClientDeactivateViaStateSwitchSystem(contexts));
            executionPipeline.Add(new ClientCallbacksAbilityActivationSystem(contexts));
            gameBuilder.EmbedExecAbilities(executionPipeline);
            executionPipeline.Add(new ActiveAbilityViewSystem(contexts));

            // AI of the bots this client drives.
            executionPipeline.Add(new AiClientUpdateSightSystem(contexts, _timeService));
            executionPipeline.Add(new AiClientUpdateSystem(contexts, _timeService, connectionQuality));

            // Weapons, projectiles and hits.
            executionPipeline.Add(new WeaponAimSystem(contexts, _timeService, _aimSettings));
            executionPipeline.Add(new WeaponDynamicStraySystem(contexts, _timeService));
            executionPipeline.Add(new WeaponShootingSpeedSystem(contexts, _timeService));
            executionPipeline.Add(new WeaponTriggerDelayedWeaponSystem(contexts, _timeService, playerActorId));
            executionPipeline.Add(new ProjectileShootingSystem(contexts, _gameConfig, projectileIdFactory,
                effectIdFactory, randomService));
            executionPipeline.Add(new WeaponClipBasedShootingSystem(contexts, _gameConfig, projectileIdFactory,
                effectIdFactory, randomService));
            executionPipeline.Add(new WeaponClientUpdateShootFrameHistorySystem(contexts));
            // The visibility systems receive the shared hit scans service and sit before
            // HitScansExecuteSystem, so scans they schedule are run in this frame's batch.
            executionPipeline.Add(VisibilitySystems.Create(contexts, playerActorId, _hitScansService, _timeService));
            executionPipeline.Add(new ProjectileClientScheduleHitScansSystem(contexts, _hitScansService));
            // Schedule, execute and check must stay in this order. The scans queued above are run
            // here in batches of the configured sizes, and the check system reads their results in
            // the same frame.
            executionPipeline.Add(new HitScansExecuteSystem(_hitScansService));
            executionPipeline.Add(new ProjectileClientCheckHitScansSystem(contexts, _hitScansService));
            executionPipeline.Add(new ClientCheckAoeScansSystem(contexts));
            executionPipeline.Add(new ProjectileClientUpdateRotationSystem(contexts, _timeService));
            executionPipeline.Add(new HitClientVisualizeSystem(contexts, effectIdFactory));
            executionPipeline.Add(new HitActionSystem(contexts));
            executionPipeline.Add(new HitSoundSystem(contexts, _timeService));
            // Last of the hit systems: it destroys the frame's hits once they were shown and heard.
            executionPipeline.Add(new HitProcessAndDestroyClientSystem(contexts));
            // Hits older than ObsoleteHitTime are removed only after all the processing systems
            // above have run.
            executionPipeline.Add(new ClientRemoveObsoleteHitsSystem(contexts, _timeService, ObsoleteHitTime));
            executionPipeline.Add(new ClientEffectStateSystem(contexts));
            // The damage zone systems follow the hit systems and precede the death and kill
            // systems.
            RegisterDamageZonesFeatures(contexts, playerActorId, executionPipeline);

            // Deaths and kills.
            executionPipeline.Add(new ClientReflectDeadToClientContextSystem(contexts));
            executionPipeline.Add(new ClientKillSystem(contexts, _viewService, _aiBehaviourFactory));
            executionPipeline.Add(new ClientKillCharacterEventSystem(contexts));
            executionPipeline.Add(new ClientCleanupDeadCharactersSystem(contexts));

            // Physics, interpolation and the time-driven effects.
            executionPipeline.Add(new ClientInterpolationSystem(contexts, _timeService,
                settings.MaxInterpolationDeltaTolerance, ClientComponentsLookup.componentTypes,
                ServerComponentsLookup.componentTypes, interpolationManager));
            // MaxExtrapolationTime bounds both this system and the physics module below, so they
            // use the same limit.
            executionPipeline.Add(new ClientRemoveObsoleteExtrapolationSystem(contexts, _timeService, MaxExtrapolationTime));
            PhysicsSystemsModule.Init(executionPipeline, gameBuilder, contexts, _timeService, connectionQuality,
                interpolationManager, MaxExtrapolationTime);
            executionPipeline.Add(new ObjectFollowingSystem(contexts));
            executionPipeline.Add(new ClientAnimatorViewSystem(contexts, _timeService));
            executionPipeline.Add(new ClientMaterialFloatSystem(contexts, _timeService));
            executionPipeline.Add(new ClientSpawnEffectsAsParticleSystem(contexts, effectControllersFactory, effectsCommonData));
            executionPipeline.Add(new ClientUpdateEffectsAsParticleSystem(contexts, effectControllersFactory, effectsCommonData));
            executionPipeline.Add(new VfxClientSystem(contexts, _viewService));
            executionPipeline.Add(new LifeTimeSystem<ClientEntity>(contexts, _timeService));
            // The views' processes (their sub-views' per-frame calls, the sound trackers among them): before, main, after.
            executionPipeline.Add(new ProcessExecuteSystem<ClientEntity>(contexts, _timeService, NullPerformanceService.Instance, new ProcessBeforeExecutor<ClientEntity>(), false));
            executionPipeline.Add(new ProcessExecuteSystem<ClientEntity>(contexts, _timeService, NullPerformanceService.Instance, new ProcessExecutor<ClientEntity>(), false));
            // These three process stages report to NullPerformanceService, not to the
            // _performanceService used elsewhere, so their time is not recorded there.
            executionPipeline.Add(new ProcessExecuteSystem<ClientEntity>(contexts, _timeService, NullPerformanceService.Instance, new ProcessAfterExecutor<ClientEntity>(), false));
            executionPipeline.Add(new ScenarioExecuteSystem(contexts, _timeService));
            // Sound timers are unregistered after the process stages and the scenario have run in
            // this frame.
            executionPipeline.Add(new UnregisterSoundTimerSystem(contexts, _soundService, _timeService));

            // Camera, HUD and aim.
            executionPipeline.Add(RoleSystems.Create(contexts, playerActorId));
            executionPipeline.Add(new AttachCameraSystem(contexts));
            executionPipeline.Add(new CameraSystem(_cameraManager, _timeService, _playerSettings, _inputManager));
            executionPipeline.Add(new FreeCameraStatesRoleSystem(contexts));
            executionPipeline.Add(new ClientFollowAfterKillCameraSystem(contexts));
            executionPipeline.Add(new ClientCameraDollyActivationSystem(playerActorId, contexts, _timeService,
                settings.SpawnPanelAfterDeathDelay));
            executionPipeline.Add(new WatchImpulseCameraSystem(contexts));
            executionPipeline.Add(new ShootHandleWeaponSystem(contexts));
            // The aim systems come after attaching and updating the camera in the frame.
            RegisterAimSystems(executionPipeline, contexts, playerActorId);
            executionPipeline.Add(new AimToSceneNodeClientSystem(contexts, _sceneHierarchyLocator));
            // KillVisualizerSystem, the aim resolver and the crosshair renderer all receive the
            // crosshair from the battle HUD service.
            executionPipeline.Add(new KillVisualizerSystem(contexts, _battleHudService.GetCrosshair()));
            executionPipeline.Add(new ClientUpdateBattleHudSystem(contexts, _battleHudService));
            executionPipeline.Add(new CommonHudSystem(contexts, playerActorId, _guiManager, _resourceContextManager,
                _localization, _timeService, _aimSettings));
            executionPipeline.Add(new BattleControlPanelHudSystem(contexts, playerActorId, _guiManager,
                _finishGameService, _timeService));
            // The HUD spawn systems share the minimap manager with the minimap HUD. They use the
            // same spawn-panel delay after death as the camera dolly system above.
            executionPipeline.Add(HudSpawnSystems.Create(contexts, playerActorId, _timeService, _connection, _guiManager,
                _resourceContextManager, _minimapManager, _finishGameService, settings.SpawnPanelAfterDeathDelay,
                _sceneHierarchyLocator, new AnalyticsHelper(_analyticsClient)));
            executionPipeline.Add(new GameMessagesHudSystem(contexts, _guiManager, _localization, settings, _gameMode));
            // Must come after _gameConnectionQualityService was set earlier in this method,
            // because the disconnect and menu HUD systems read that field.
            RegisterHudSystems(executionPipeline, contexts, playerActorId, _gameMode);
            executionPipeline.Add(new OutlineTargetSystem(contexts, _resourceContextManager));
            executionPipeline.Add(new CursorSystem(contexts));
            executionPipeline.Add(new TutorialTasksSystem(_guiManager, contexts));
            executionPipeline.Add(new TutorialFinishSystem(contexts, _tutorialController, _analyticsClient));

            // End of the match.
            executionPipeline.Add(new TeamsFinishGameOnClientSystem(contexts, _gameConfig, _finishGameService,
                new AnalyticsHelper(_analyticsClient)));
            executionPipeline.Add(new ClientStartGameAnalyticSystem(contexts, _analyticsClient));
            executionPipeline.Add(new ClientPlayTimeAnalyticsSystem(contexts, _analyticsClient));
            RegisterMatchCompleteSystem(executionPipeline);

            // Sending to the server, then the end-of-frame cleanup.
            AddClientToServerCommunicationPhase(contexts, playerActorId, settings, executionPipeline);
            executionPipeline.Add(new ClientResetServerStateReceivedFlagSystem(contexts));
            executionPipeline.Add(new ClientHitScanReleaseLeakedHandlersSystem(contexts));
            executionPipeline.Add(new ClientCleanLostZonesSystem(contexts));
            executionPipeline.Add(new AiDestroyControllerSystem(contexts, _aiBehaviourFactory));
            executionPipeline.Add(new ClientDestroySystem(contexts, _viewService, _aiBehaviourFactory));
            executionPipeline.Add(new UnloadRobotsFromMemorySystem(contexts));
            executionPipeline.Add(new DebugSystem(contexts));
            executionPipeline.Add(new DebugDestroySystem(contexts, _timeService));
            // Cleanup comes last, so events and input events raised this frame stay readable by
            // every system above.
            ConfigureCleanupPhase(contexts, executionPipeline, gameBuilder);

            return executionPipeline;
        }

        /// <summary>
        /// Builds the reward screen queue and the level-up controller that MatchCompleteSystem
        /// receives. The queue loads from the battle resource context. The controller wraps that
        /// same queue and has DisableStateListening called on it before it is handed over.
        /// </summary>
        private void RegisterMatchCompleteSystem(ClientExecutionPipeline executionPipeline)
        {
            var rewardScreenQueue = new RewardScreensQueue(_processAggregatorsFactory, _guiManager, null, _soundService);
            rewardScreenQueue.OverrideResourceContext("battleResourcesContext");
            var levelUpController = new LevelUpController(rewardScreenQueue, _playerManager, _processAggregatorsFactory);
            levelUpController.DisableStateListening();

            executionPipeline.Add(new MatchCompleteSystem(
                _contexts,
                _finishGameService,
                _processAggregatorsFactory,
                _matchResultsSettingsProvider,
                _guiManager,
                _playerManager,
                _analyticsClient,
                rewardScreenQueue,
                levelUpController
            ));
        }

        /// <summary>
        /// The hit tracker and the send system share one aggregator. Because the tracker is added
        /// first, requests it gathers can go to the server in the same frame. Remote spawn requests
        /// are handled after both.
        /// </summary>
        private static void RegisterDamageZonesFeatures(Contexts contexts, CcgActorId playerActorId,
            ClientExecutionPipeline executionPipeline)
        {
            var damageZoneRequestsAggregator = new DamageZoneRequestsAggregator();
            executionPipeline.Add(new ClientDamageZoneHitTrackerSystem(contexts, damageZoneRequestsAggregator,
                playerActorId));
            executionPipeline.Add(
                new ClientDamageZoneSendRequestsToServerSystem(contexts, damageZoneRequestsAggregator));
            executionPipeline.Add(new ClientDamageZoneHandleRemoteSpawnRequestSystem(contexts, playerActorId));
        }

        /// <summary>
        /// The order of these Init calls is the order the modules register in the builder. The
        /// Leaper and BigTurretBoss modules take _hitScansService and EnvironmentClientModule takes
        /// _sceneHierarchyLocator, which is why CreateGameSystems sets both before calling this.
        /// Puskar receives the disposables list so it can add its own objects.
        /// </summary>
        private void LoadGameModulesExplicitly(
            Contexts contexts,
            ClientGameBuilder gameModeBuilder)
        {
            MetaClientModule.Init(gameModeBuilder);
            ClientPuskarAbilityGameModule.Init(contexts, gameModeBuilder, _disposableObjects);
            ClientLeaperAbilityGameModule.Init(contexts, _hitScansService, gameModeBuilder);
            ClientInvisibilityAbilityGameModule.Init(contexts, gameModeBuilder);
            ClientTransportModeAbilityGameModule.Init(contexts, gameModeBuilder);
            ClientHankAbilityGameModule.Init(contexts, gameModeBuilder);
            AiClientGameModule.Init(contexts, gameModeBuilder, _aiBehaviourFactory);
            // The weapon meta loader is registered straight into the builder rather than through a
            // module, and reads from the battle resource context.
            gameModeBuilder.AddLoadMetaSystem(new WeaponLoadMetaDataSystem(_resourceContextManager, "battleResourcesContext", false));
            
            BigTurretBossClientGameModule.Init(contexts, _aiBehaviourFactory, gameModeBuilder, _timeService, _hitScansService, ScheduleAoeHitResolver.Instance);

            BeaconsClientModule.Init(contexts, gameModeBuilder);
            EnvironmentClientModule.Init(contexts, _viewService, gameModeBuilder,_sceneHierarchyLocator);
            AgroClientGameModule.Init(gameModeBuilder);
            
            ResetBeaconsGlobalEventClientModule.Init(gameModeBuilder);
            GrantBeaconPointsToTeamGlobalEventClientModule.Init(gameModeBuilder);
            
            SwarmClientGameModule.Init(contexts, gameModeBuilder);
            UltraShieldClientGameModule.Init(contexts, gameModeBuilder);
            
            ClientDamageZoneGameModule.Init(contexts, gameModeBuilder);
        }

        /// <summary>
        /// Finds every type in this assembly marked with ClientGameModuleAttribute and calls its
        /// public static Init(ClientGameBuilder, Contexts), reusing one argument array. Types are
        /// visited in the order GetTypes returns them, which the runtime does not guarantee, so
        /// this code does not fix the order in which these modules register.
        /// </summary>
        private static void LoadGameModulesImplicitly(
            ClientGameBuilder builder,
            Contexts contexts)
        {
            object[] moduleParameters = new object[]
            {
                builder,
                contexts
            };

            foreach (var type in typeof(CcgNetworkGame).Assembly.GetTypes())
            {
                if (type.GetCustomAttributes<ClientGameModuleAttribute>().Any())
                {
                    // Only public static methods are found, so an instance or non-public Init
                    // counts as missing. More than one public static Init on a type makes
                    // GetMethod throw AmbiguousMatchException.
                    var method = type.GetMethod("Init", BindingFlags.Static | BindingFlags.Public);
                    if (method == null)
                    {
                        throw new JasException(
                            $"Client game module should have public static 'Init' method (module_type={type.Name})");
                    }

                    var parameterInfos = method.GetParameters();
                    // Parameter types must match exactly and in order. Init(ClientGameBuilder,
                    // Contexts) passes; Init(Contexts, ClientGameBuilder), Init(ClientGameBuilder)
                    // or a base type in either slot is rejected.
                    if (parameterInfos.Length != 2
                        || parameterInfos[0].ParameterType != typeof(ClientGameBuilder)
                        || parameterInfos[1].ParameterType != typeof(Contexts))
                    {
                        throw new JasException(
                            $"Client game module should have 'Init' method should have [ClientGameBuilder, Contexts] parameters (module_type={type.Name})");
                    }

                    Log.Info($"Load game module '{type.Name}'");
                    // Invoked with a null target because Init is static. An exception thrown
                    // inside Init arrives wrapped in TargetInvocationException.
                    method.Invoke(null, moduleParameters);
                }
            }
        }


        /// <summary>
        /// Mode decides three systems: the beacons top HUD when the mode has beacons, the TDM top
        /// HUD only for TeamDeathMatch, and the minimap for every mode except Tutorial. A
        /// TeamDeathMatch mode that also has beacons gets both top HUDs.
        /// </summary>
        private void RegisterHudSystems(
            ClientExecutionPipeline executionPipeline,
            Contexts contexts,
            CcgActorId playerActorId,
            GameMode gameMode)
        {
            executionPipeline.Add(new BossHudVisibilitySystem(contexts));

            if (_gameMode.HasBeacons())
            {
                executionPipeline.Add(new BeaconsTopHudSystem(contexts, _guiManager));
            }

            if (_gameMode == GameMode.TeamDeathMatch)
            {
                executionPipeline.Add(new TdmTopHudSystem(contexts, _guiManager));
            }


            // Both this and the menu HUD read _gameConnectionQualityService, which holds the
            // watcher created in the same CreateGameSystems call.
            executionPipeline.Add(new GameDisconnectHudSystem(_gameConnectionQualityService, _guiManager,
                _finishGameService));
            executionPipeline.Add(new GameMenuHudSystem(_guiManager, _gameConnectionQualityService));
            executionPipeline.Add(new HpBarsHudSystem(_contexts, playerActorId, _guiManager, _resourceContextManager));
            if (gameMode != GameMode.Tutorial)
            {
                executionPipeline.Add(new MinimapHudSystem(_contexts, playerActorId, _guiManager, _minimapManager,_sceneHierarchyLocator));
            }

            executionPipeline.Add(new MoveAndRotationInputHudSystem(_contexts, _guiManager, _inputManager));

            executionPipeline.Add(new WeaponGroupHudSystem(contexts, _guiManager, _inputManager));
            executionPipeline.Add(new BossHealthHudSystem(contexts, _guiManager));
            executionPipeline.Add(new ContestZoneHudSystem(contexts, _guiManager));
        }

        /// <summary>
        /// Adds the aim systems in order: resolve the target, move the aim point, draw the
        /// crosshair, then update the screen rect. GetAimZoneResolver is called once for each of
        /// the first two systems, and GetCrosshair for the first and third.
        /// </summary>
        private void RegisterAimSystems(
            ClientExecutionPipeline executionPipeline,
            Contexts contexts,
            CcgActorId playerActorId)
        {
            executionPipeline.Add(new AimResolveTargetSystem(
                contexts,
                _timeService,
                _aimSettings,
                _battleHudService.GetAimZoneResolver(),
                playerActorId,
                _battleHudService.GetCrosshair()));

            executionPipeline.Add(new AimPointMoveSystem(
                contexts,
                _screenService,
                _timeService,
                _aimSettings,
                _battleHudService.GetAimZoneResolver())
            );

            executionPipeline.Add(
                new AimRenderCrosshairSystem(contexts, _battleHudService.GetCrosshair())
            );
            executionPipeline.Add(
                new AimScreenRectSystem(contexts)
            );
        }

        /// <summary>
        /// Destroyed server entities are cleaned up before anything is replicated. The scope gets
        /// the interval 1f / NetworkFPS: a rate of 20 gives 0.05 seconds between sends, and a rate
        /// of zero gives positive infinity instead of an exception.
        /// </summary>
        private void AddClientToServerCommunicationPhase(
            Contexts contexts,
            CcgActorId playerActorId,
            IGameSettings settings,
            ClientExecutionPipeline executionPipeline)
        {
            executionPipeline.Add(new ClientCleanupDestroyedServerEntitiesSystem(contexts));

            // One frame sequence is shared by the meta-data replicator and the client-state
            // replicator, so both stamp what they send from the same sequence.
            var frameSequence = new NetSyncStateFrameSequence();
            var aiConfigureReplication = new AiClientConfigureReplication(contexts);
            var clientSendRpcSystem = new ClientSendRpcSystem(contexts, _connection);
            var replicateMetaDataFromClientToServer =
                new ReplicateMetaDataFromClientToServer(contexts, _connection, frameSequence);
            var replicateClientStateToServer =
                new ReplicateClientStateToServerSystem(contexts, _timeService, _connection, frameSequence,
                    playerActorId);
            executionPipeline.Add(
                new ClientToServerReplicationScope(
                    _connection,
                    _timeService,
                    aiConfigureReplication,
                    replicateMetaDataFromClientToServer,
                    replicateClientStateToServer,
                    clientSendRpcSystem,
                    1f / settings.NetworkFPS))
                ;
        }

        /// <summary>
        /// The map loader is added first. The builder's meta loaders follow, using a MetaIdProvider
        /// seeded with the common meta data's NextMetaId.
        /// </summary>
        private static void LoadMetaDataFromClientResources(
            Contexts contexts,
            MetaId nextMetaId,
            ClientExecutionPipeline executionPipeline,
            ClientGameBuilder gameBuilder,
            IResourceSystem resourceSystem)
        {
            executionPipeline.Add(new LoadMapSystem(contexts));
            var nextMetaIdProvider = new MetaIdProvider(nextMetaId);
            gameBuilder.EmbedLoadMetaSystem(contexts, nextMetaIdProvider, resourceSystem, executionPipeline);
        }

        /// <summary>
        /// Runs at the very end of the frame. The builder's module cleanup systems come after the
        /// built-in ones.
        /// </summary>
        private static void ConfigureCleanupPhase(Contexts contexts, ClientExecutionPipeline executionPipeline,
            ClientGameBuilder gameBuilder)
        {
            executionPipeline.Add(new CleanupEventsSystem(contexts));
            executionPipeline.Add(new ClientCleanupJustActivatedFlagSystem(contexts));
            executionPipeline.Add(new RecycleNetworkMessagesSystem(contexts));
            executionPipeline.Add(new ClientDestroyInputEventsSystem(contexts));
            executionPipeline.Add(new AiAbilityTargetCleanupSystem(contexts));
            gameBuilder.EmbedCleanup(executionPipeline);
        }
    }
}
