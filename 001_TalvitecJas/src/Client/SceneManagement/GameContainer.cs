/*
 * Builds and tears down the dependency scope for one battle. The constructor makes a child
 * container of the main DI container. Initialize must run after the injected fields are filled: it
 * reads the static room info and creates the entity contexts, the server or simulated connection,
 * the view service, the HUD, input, camera and the finish and warm-up services, then passes them
 * into a GameManager bound in that scope. The two dispose hooks release the view service, hide the
 * HUD and empty every entity context. FinishGameService and WarmUpService are set only once
 * Initialize has run.
 */
using System;
using System.Linq;
using Talvitec.Analytics.Client;
using Talvitec.Jas.Client.Applications.Managers.DeveloperTools;
using Talvitec.Jas.Client.Applications.Managers.DeveloperTools.Connection;
using Talvitec.Jas.Client.CoreGameplay;
using Talvitec.Jas.Client.CoreGameplay.Ecs;
using Talvitec.Jas.Client.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Client.CoreGameplay.Ecs.Services.Input;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Client.Features.Camera;
using Talvitec.Jas.Client.Features.Cheats;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.MetaTutorial;
using Talvitec.Jas.Client.Network;
using Talvitec.Jas.Client.Settings;
using Talvitec.Jas.Client.UI;
using Talvitec.Jas.Client.UI.BattleHud;
using Talvitec.Jas.Client.UI.LobbyMainScreen;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Events;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Scenario;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Simulation;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services.Network;
using Talvitec.Jas.Shared.Exceptions;
using Talvitec.Jas.Shared.Interfaces;
using Talvitec.Jas.Shared.Model;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;
using GameId = Talvitec.Jas.Shared.Model.GameId;

namespace Talvitec.Jas.Client.SceneManagement
{
    public class GameContainer : BaseContainer
    {
        [Inject] private readonly ISoundService _soundService = null!;
        [Inject] private readonly IPlayerManagerHighLevel _playerManager = null!;
        [Inject] private readonly JasPlayerManager _lowLevelPlayerManager = null!;
        [Inject] private readonly IGuiManager _guiManager = null!;
        private readonly MainContainer _mainContainer;
        [Inject] private readonly ICommonMetaData _commonMetaData = null!;
        [Inject] private readonly ICoreTutorialController _tutorialController = null!;

        private readonly IInputEventsProvider _externalEventProviders;
        private readonly IAnalyticsClient _analyticsClient;
        /// <summary>
        /// True when scenario objects were spawned into the scene. It makes GetPlayerId read the
        /// player from a Scenario object instead of the player state.
        /// </summary>
        private readonly bool _scenario;

        private UnityViewService? _viewService;
        /// <summary>
        /// Kept so BeforeContainerDispose can hide the HUD. It is assigned in CreateBattleHud, so
        /// disposal expects Initialize to have run.
        /// </summary>
        [Obsolete("It's time to get rid of the old canvas")] private UnityBattleHudService _battleHudService;

        private Contexts? _contexts;
        private IAimSettings? _aimSettings;
        private GameDeveloperConsoleContext? _developerConsoleContext;
        private IGameSettings? _gameSettings;

        public GameContainer(MainContainer mainContainer, IInputEventsProvider externalEventProviders, IAnalyticsClient analyticsClient, bool scenario)
        {
            _mainContainer = mainContainer;
            // Bindings made here, such as the currencies view service, are visible only in this
            // battle's scope. Anything not bound here still resolves from the main container.
            Container = mainContainer.Di.CreateSubContainer();

            _externalEventProviders = externalEventProviders;
            _analyticsClient = analyticsClient;
            _scenario = scenario;

            BindSection();
        }

        private void BindSection()
        {
            BindCurrenciesViewService();
        }

        private void BindCurrenciesViewService()
        {
            var currenciesViewService = Container.Instantiate<CurrenciesViewService>();
            Container.BindInterfacesAndSelfTo<ICurrenciesViewService>().FromInstance(currenciesViewService);
        }

        public IFinishGameService FinishGameService { get; private set; }
        public IClientWarmUpService WarmUpService { get; private set; }

        public readonly DiContainer Container;

        /// <summary>
        /// Picks the transport from the simulation kind. None connects to the game server at the
        /// room's address and port; any other kind runs the server side locally. running is true
        /// for FirstBattles and WithGeneratedBots, and withoutBots only for FirstBattles, so
        /// WithGeneratedBots gives (true, false) and any other simulated kind gives (false, false).
        /// </summary>
        private IClientToServerConnection? CreateConnection(Maybe<GameId> gameIdOpt, SimulationKind simulationKind)
        {
            if (simulationKind == SimulationKind.None)
            {
                return new LiteNetLibClientToServerConnection(GameRoomInfo.ServerAddress, GameRoomInfo.ServerPort);
            }

            AddSeparator("--- SERVER SIMULATION CONTEXTS ---");

            var running = simulationKind == SimulationKind.FirstBattles || simulationKind == SimulationKind.WithGeneratedBots;
            // The room id is used when present; the Guid-based id is built only when the room gave
            // none.
            var gameId = gameIdOpt.GetOrElse(() => new GameId(new Guid().ToString("N")));
            var withoutBots = simulationKind == SimulationKind.FirstBattles;

            return SimulationConnection.Create(gameId, _playerManager, _lowLevelPlayerManager, GameRoomInfo.SceneName, running, withoutBots);
        }

        private void AddSeparator(string separatorName)
        {
        }

        private static readonly ILog Log = LogManager.CreateLog<GameContainer>();

        /// <summary>
        /// UI input needs an EventSystem in the scene. One with a standalone input module is added
        /// only when none exists, so a scene that brings its own keeps it.
        /// </summary>
        private static void CreateEventSystemIfNotExist()
        {
            var invoker = UnityEngine.Object.FindObjectOfType<EventSystem>();
            if (invoker != null)
            {
                return;
            }

            new GameObject("EventSystem", typeof(EventSystem), typeof(StandaloneInputModule));
        }

        /// <summary>
        /// Shows the battle HUD window and returns its service component, also storing it so
        /// disposal can hide it.
        /// </summary>
        private UnityBattleHudService CreateBattleHud()
        {
            var hud = WindowManager.GetWindowInstance<BattleHudWindow>();
            hud.Show();
            _battleHudService = hud.GetComponent<UnityBattleHudService>();
            return _battleHudService;
        }

        public override void Initialize()
        {
            base.Initialize();

            var resourceSystem = _mainContainer.ResourceContextSystem;
            ITimeProvider timeProvider = _mainContainer.TimeProvider;
            var guiManager = _mainContainer.GuiManager;
            var jasGameConfig = this._playerManager.PlayerState.Config;
            CreateEventSystemIfNotExist();

            // A blank or whitespace room id gives None, which CreateConnection replaces with a
            // generated id for simulated games.
            var BattleId = string.IsNullOrWhiteSpace(GameRoomInfo.RoomId)
                ? Maybe<GameId>.None
                : Maybe.Some<GameId>(new GameId(GameRoomInfo.RoomId));

            PlayerId playerId = GetPlayerId(out var playerName);

            var playerActorReceiver = new PlayerActorReceiver();

            AddSeparator("--- CLIENT CONTEXTS ---");

            var contexts = new Contexts();
            _contexts = contexts;
            // Meta data is copied into the contexts right after they are created, before the view
            // service, input and GameManager receive them.
            _commonMetaData.CopyTo(_contexts);
            _contexts.client.SetAnalyticsClient(_analyticsClient);

            var gameMode = GameRoomInfo.GameMode;
            var sceneName = GameRoomInfo.SceneName;

            var serverConnection = CreateConnection(BattleId, GameRoomInfo.LocalNetworkSimulation);
            var connection = new GameDeveloperConnection(serverConnection);

            var battleResourcesContext = "battleResourcesContext";
            // Views load from battleResourcesContext, the context GameState downloads before the
            // scene activates. The pool cleanup timeout is GetPoolCleanupTimeout seconds.
            var unityViewService = new UnityViewService(contexts, battleResourcesContext, resourceSystem,
                TimeSpan.FromSeconds(GetPoolCleanupTimeout()), jasGameConfig.Value);

            var preWarmViewPoolSystem = new PreWarmViewPoolSystem();
            preWarmViewPoolSystem.Preload(unityViewService);

            _viewService = unityViewService;
            var cheatsManager = new ManagerClientBots(contexts.client);

            UnityBattleHudService unityBattleHudService = CreateBattleHud();
            var inputConfig = new InputConfig(GameRoomInfo.PcControls ? InputType.Computer : InputType.Mobile);
            var battleHudService = unityBattleHudService.GetComponent<IBattleHudService>();
            battleHudService.InitWith();
            var matchResultsSettingsProvider = new MatchResultsSettingsProvider();
            Bind(matchResultsSettingsProvider);
            var inputManager = new InputManager(inputConfig, contexts);
            var cameraManager = new CameraManager(contexts);

            Bind(cameraManager);
            Bind(inputManager);

            // Both services are kept as properties so GameState can read FinishGameService after
            // Initialize and poll it to detect the end of the battle.
            WarmUpService = Bind(new ClientWarmUpService());
            FinishGameService = Bind(new FinishGameService());

            var gameSettings = GameSettings.Instance;
            IAimSettings aimSettings = GetAimSettings();
            IGameSettings IGameSettings = gameSettings;

            var gameManager = new GameManager(jasGameConfig.Value, timeProvider, FinishGameService, this.WarmUpService, BattleId, gameMode, sceneName, playerId, playerName, aimSettings, connection, IGameSettings,
                unityViewService, battleHudService, cheatsManager, playerActorReceiver, cameraManager, inputManager, _mainContainer.PlayerSettings, _externalEventProviders,
                guiManager, _mainContainer.ResourceSystem, resourceSystem, _mainContainer.ProcessAggregatorsFactory, matchResultsSettingsProvider, _soundService,
                _mainContainer.Localization, _playerManager, contexts, _commonMetaData, this._tutorialController);

            Bind(gameManager);

            var developersConsole = _mainContainer.DevelopersConsole;
            Bind(new GameDevelopersContextInitializer(playerActorReceiver, cheatsManager, developersConsole, FinishGameService, _mainContainer.CoroutineManager,
                resourceSystem, _guiManager, connection, contexts));

            // Unity ignores targetFrameRate while vSync is on, so vSync is switched off first.
            // runInBackground keeps the player loop updating when the app loses focus.
            QualitySettings.vSyncCount = 0;

            Application.targetFrameRate = (int)IGameSettings.GetTargetFPS();
            Application.runInBackground = true;
        }

        private const int IosUnityViewPoolCleanupTimeout = 15;
        private const int AndroidAndPcUnityViewPoolCleanupTimeout = 120;

        /// <summary>
        /// Seconds for the view pool cleanup timeout: 15 on iOS, and 120 on Android, PC and any
        /// other platform.
        /// </summary>
        private static int GetPoolCleanupTimeout()
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                return IosUnityViewPoolCleanupTimeout;
            }

            return AndroidAndPcUnityViewPoolCleanupTimeout;
        }

        protected override void BeforeContainerDispose()
        {
            base.BeforeContainerDispose();
            if (_viewService != null)
            {
                _viewService.Dispose();
                _viewService = null;
            }

            // The HUD window is only deactivated, not destroyed, and _battleHudService must
            // already be set here.
            _battleHudService.gameObject.SetActive(false);
            FinishGameService = null;
        }

        /// <summary>
        /// Runs after the container is gone and empties every entity context. Each context is
        /// cleaned inside its own try block, so an exception from one is logged and the rest are
        /// still cleaned. Returns at once if Initialize never created the contexts.
        /// </summary>
        protected override void AfterContainerDispose()
        {
            base.AfterContainerDispose();

            if (_contexts == null)
            {
                return;
            }

            foreach (var context in _contexts.allContexts)
            {
                Log.Debug($"Destroying context: {context.GetType().Name}");
                try
                {
                    context.RemoveAllEventHandlers();
                    context.DestroyAllEntities();
                    context.ResetCreationIndex();
                    context.ClearComponentPools();
                }
                catch (Exception e)
                {
                    Log.Error(e, $"Error on destroy context: {context.GetType().Name}");
                }
            }
        }

        /// <summary>
        /// Outside scenario mode, the id and name come from the player state. In scenario mode, the
        /// first Scenario flagged mainPlayer supplies both. If there is none, the room's player
        /// name is used as id and name, or a new random Guid string when that name is blank.
        /// </summary>
        private PlayerId GetPlayerId(out string playerName)
        {
            if (!_scenario)
            {
                var playerid = new PlayerId(_playerManager.PlayerState.Id.Value);
                playerName = _playerManager.PlayerState.Name;
                return playerid;
            }

            Scenario scenario = UnityEngine.Object.FindObjectsOfType<Scenario>().FirstOrDefault(a => a.mainPlayer);
            if (scenario == null)
            {
                PlayerId playerId = string.IsNullOrWhiteSpace(GameRoomInfo.PlayerName)
                    ? new PlayerId(Guid.NewGuid().ToString())
                    : new PlayerId(GameRoomInfo.PlayerName);

                playerName = playerId.Value;
                return playerId;
            }

            playerName = scenario.playerName;
            return new PlayerId(scenario.playerName);
        }

        private IAimSettings GetAimSettings()
        {
            return GetSettings(ref _aimSettings, "AimSettings");
        }

        /// <summary>
        /// Caches the result in the caller's field, so only the first call loads "Settings/" +
        /// resource from Resources and later calls return the cached object. Throws JasException
        /// when the loaded object has no T component.
        /// </summary>
        private static T GetSettings<T>(ref T? settingsRef, string resource) where T : class
        {
            if (settingsRef != null)
            {
                return settingsRef;
            }

            var loadedSetting = (GameObject)Resources.Load("Settings/" + resource);
            var settings = loadedSetting.GetComponent<T>();
            settingsRef = settings ?? throw new JasException("Game settings not found: \"Assets/Source/Resources/Settings/" + resource + "\"");
            return settingsRef;
        }
    }
}
