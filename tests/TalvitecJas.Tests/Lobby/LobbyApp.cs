using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Talvitec.Analytics.Client;
using Talvitec.Jas.Client;
using Talvitec.Jas.Client.Analytics;
using Talvitec.Jas.Client.Applications.Managers.Auth;
using Talvitec.Jas.Client.Applications.Managers.PlayerSettings;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.Persistence;
using Talvitec.Jas.Client.Plugins.Singular;
using Talvitec.Jas.Client.SceneManagement;
using Talvitec.Jas.Client.SceneManagement.Flow;
using Talvitec.Jas.Client.SceneManagement.Flow.Initialization;
using Talvitec.Jas.Client.Settings;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Shared;
using Talvitec.Jas.Shared.Interfaces;
using Talvitec.Jas.Shared.MatchMaking.Squads;
using Talvitec.Jas.Shared.Serialization.Json;
using Talvitec.Jas.Shared.Utils;
using Talvitec.Meta.Engine.Api.Commons.Serialization.Json;
using Talvitec.Meta.Engine.Client;
using Talvitec.Meta.Engine.TestKit;
using UnityPlayer;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.LowLevel;
using TalvitecJas.Tests.Battle;
using TalvitecJas.Tests.Meta;
using Xunit;
using Zenject;

namespace TalvitecJas.Tests.Lobby
{
    /// <summary>
    /// The client started as ApplicationInitializer.StartApplication starts it, on a new device,
    /// with the boot scene's objects that UnityPlayer's BootScene makes and the steps of
    /// InitializeApplicationPipeline.Setup in its order, but for InitializeMetaClientState: its
    /// bindings are made over the meta server's in-memory gateway, whose lobby plays the other
    /// players. The GDPR dialog is accepted, then the app runs on to the lobby. Dispose destroys every object, so later tests' frames do not run this app.
    /// </summary>
    internal sealed class LobbyApp : IInitializeApplicationPipeline, IDisposable
    {
        private readonly List<Type> _steps = new()
        {
            typeof(InitializeResourceSystemState), typeof(DownloadUiResources), typeof(InitialGdprState),
            typeof(IosAppTrackingTransparencyRequestState), typeof(InitializeFacebookState), typeof(InitializeEnvironmentSettingsState),
            typeof(InitializeSingularStep), typeof(InitializePushwooshStep), typeof(InitializeMetaDataFromAssetsState),
            typeof(CheckClientVersionState), typeof(InitializeMetaClientState), typeof(InitializerFeaturesManagerState),
            typeof(InitializeContentLocker), typeof(InitializeTutorials), typeof(AuthorizePlayerState), typeof(InitializeNotificationsState),
            typeof(ResolvePreferredGeoRegionsState), typeof(SoundInitializationState), typeof(InitializeIapPurchasesState),
            typeof(InitializeAttentionMarkerServiceState),
        };
        private readonly Fsm _fsm = new Fsm();
        private readonly MainThreadContext _mainThread = new MainThreadContext();
        private int _step = -1;
        private Action<LobbyApp> _signedIn;

        public ApplicationContainer Application { get; private set; }
        public DiContainer Di { get; } = new DiContainer();
        public TestKitGatewayTransport Transport { get; private set; }
        public TestKitGatewayTransportOptions Options { get; private set; }
        public IPlayerManagerHighLevel PlayerManager => Di.Resolve<IPlayerManagerHighLevel>();

        /// <summary>
        /// Starts the app and runs it to the lobby main screen; without metaTutorial the lobby
        /// skips the meta tutorial, as for a player who has done it. signedIn runs once the player is authorized.
        /// </summary>
        public static async Task<LobbyApp> StartToLobby(bool metaTutorial = false, Action<LobbyApp> signedIn = null)
        {
            // As ApplicationInitializer begins.
            MetaSetup.Serializer = BundleDtoSerializer.Instance;
            IsGameRunChecker.GameIsRun = true;
            Resources.RootFolder = GameResources.Folder;
            UnityEngine.Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
            // A new start: the objects an earlier test's app left (its canvas, its window manager) are gone.
            foreach (var gameObject in EngineLoop.AllGameObjects())
                EngineLoop.DestroyNow(gameObject);
            BootScene.LoadSceneObjects();
            var app = new LobbyApp { _signedIn = signedIn };
            var settings = new ManagerPlayerSettings();
            settings.Init();
            app.Di.BindInstance<IManagerPlayerSettings>(settings);
            var analytics = new AnalyticsClient(new CompositeAnalyticsEventStorage(new List<IAnalyticsEventsStorage>()), new AnalyticsSystemTimeFactory());
            app.Di.BindInstance<IAnalyticsClient>(analytics);
            app.Application = new ApplicationContainer(app.Di, analytics);
            app.Application.Initialize();
            app.Di.BindInstance(new ApplicationBlackboard(app.Application));
            app.Di.BindInstance(app.Application);
            app.Di.BindInstance<IInitializeApplicationPipeline>(app);
            app._fsm.RegistryState<StartApplicationState>(app.Di.Instantiate<StartApplicationState>);
            app._fsm.RegistryState<WorkingApplicationState>(app.Di.Instantiate<WorkingApplicationState>);
            var environment = GameSettings.Instance.GetCurrentEnvironment();
            environment.skipMetaTutor = !metaTutorial;
            environment.skipTutor = true;
            try
            {
                app.GoToNextState();

                await app.Frames(() => GameObject.Find("GuiGdprDialog(Clone)") != null);
                app.Click("GuiGdprDialog(Clone)", "button");
                await app.Frames(() => GameObject.Find("GuiMainScreen_Mobile(Clone)") != null);
            }
            finally
            {
                environment.skipMetaTutor = false;
                environment.skipTutor = false;
            }

            return app;
        }

        public void Start()
        {
        }

        public void GoToNextState()
        {
            _step++;
            if (_step == _steps.Count)
            {
                _fsm.ToState(typeof(StartApplicationState));
                return;
            }

            if (_steps[_step] == typeof(InitializeNotificationsState))
                _signedIn?.Invoke(this);
            if (_steps[_step] == typeof(InitializeMetaClientState))
            {
                BindMetaClient();
                GoToNextState();
                return;
            }

            // Built when reached, as the pipeline's lazy registrations are.
            _fsm.RegistryState(_steps[_step] == typeof(InitializeFacebookState)
                ? new InitializeFacebookState(Application, this)
                : (IState)Di.Instantiate(_steps[_step]));
            _fsm.ToState(_steps[_step]);
        }

        /// <summary>InitializeMetaClientState.CreatePlayerManager and BindSquadManager over the in-memory gateway.</summary>
        private void BindMetaClient()
        {
            (Transport, Options) = MetaClient.Gateway();
            var cache = new GameConfigCache(Path.Combine(UnityEngine.Application.persistentDataPath, "configs_cache"), GameEnvironmentKind.Local);
            // The battle results the client saves are kept, as MetaClient keeps them.
            var transport = new RoomTests.SavedGameResult(Transport);
            var gatewayClient = new GatewayClient(transport, JsonSerializer.Instance, cache);
            var playerManager = new PlayerManager(gatewayClient, cache);
            var metaApi = new AutoReconnectMetaApi(transport, gatewayClient, playerManager);
            Di.BindInstance(gatewayClient);
            Di.Resolve<IAuthFactorManager>().SetGatewayClient(gatewayClient);
            Di.Bind<IMetaApi>().FromInstance(metaApi).AsSingle();
            var dateTime = new DateTimeProvider(gatewayClient);
            Di.BindInterfacesAndSelfTo<DateTimeProvider>().FromInstance(dateTime).AsSingle();
            var jasPlayerManager = new JasPlayerManager(metaApi);
            Di.Bind<JasPlayerManager>().FromInstance(jasPlayerManager).AsSingle();
            IPlayerManagerHighLevel highLevel = null;
            var forwarder = new PlayerMetaAnalyticsEventsForwarder(GameEnvironmentKind.Local, () => highLevel, Di.Resolve<IAnalyticsClient>());
            highLevel = new PlayerManagerHighLevel(jasPlayerManager, Application.GuiManager, Application.ProcessAggregatorsFactory, forwarder,
                Di.Resolve<ISingularController>(), dateTime);
            Di.Bind<IPlayerManagerHighLevel>().FromInstance(highLevel).AsSingle();
            Di.Bind<UserPrefs>().FromInstance(new UserPrefs(highLevel));

            var squadSettings = Resources.Load<SquadsSettings>("Settings/SquadsSettings");
            Di.Bind<SquadsSettings>().FromInstance(squadSettings).AsSingle();
            Di.BindInterfacesAndSelfTo<EmptySquadProvider>().FromNew().AsSingle();
            var time = Di.Resolve<ITimeProvider>();
            Di.Bind<ISquadManager>().FromInstance(new SquadManager(gatewayClient, playerManager, time, new MainThreadActionsQueue(time),
                DefaultWaitTimeResolverFactory.Instance, squadSettings.IncomeInviteTimeout, squadSettings.OutcomeInviteTimeout,
                squadSettings.CheckSquadPeriod, squadSettings.GoToMatchMakingQueueTimeout)).AsSingle();
            Di.Bind<IRecentTeammatesProvider>().FromInstance(Di.Instantiate<RecentTeammatesProvider>()).AsSingle();
            Di.Bind<IPlayersProvider>().FromInstance(new PlayersProvider(metaApi)).AsSingle();
            Assert.True(gatewayClient.Connect().Wait(TimeSpan.FromSeconds(10)));
        }

        /// <summary>
        /// Frames at 60 a second until the condition holds, at most 20 seconds; as in the player, an await begun in a frame
        /// resumes in a later frame, not beside it on another thread.
        /// </summary>
        public async Task Frames(Func<bool> until)
        {
            var clock = Stopwatch.StartNew();
            while (!until() && clock.Elapsed < TimeSpan.FromSeconds(20))
            {
                OnMainThread(() =>
                {
                    _mainThread.RunPosted();
                    EngineLoop.Frame(1f / 60);
                });
                await Task.Delay(1);
            }
            Assert.True(until());
        }

        /// <summary>Runs frames until the task ends (a player manager's call may wait on a dialog), and gives its result.</summary>
        public async Task<T> Run<T>(Task<T> task)
        {
            await Frames(() => task.IsCompleted);
            return await task;
        }

        /// <summary>A tap on a view's child, as the player's screen gives it.</summary>
        public void Click(string view, string child)
        {
            var target = GameObject.Find(view).transform.Find(child).gameObject;
            OnMainThread(() => Assert.True(ExecuteEvents.Execute<IPointerClickHandler>(target, new PointerEventData(EventSystem.current),
                (handler, data) => handler.OnPointerClick((PointerEventData)data)), child + " takes no click"));
        }

        /// <summary>A touch held on a view's child, offset from its centre, or lifted without an offset: the player's drag.</summary>
        public void Drag(string view, string child, Vector2? offset = null)
        {
            OnMainThread(() => PlayerScreen.Drag(view + "/" + child, offset));
        }

        /// <summary>Runs the action with the player's main-thread context, so the awaits it begins resume in a later frame.</summary>
        private void OnMainThread(Action action)
        {
            SynchronizationContext.SetSynchronizationContext(_mainThread);
            try
            {
                action();
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(null);
            }
        }

        public void Dispose()
        {
            foreach (var gameObject in EngineLoop.AllGameObjects())
                EngineLoop.DestroyNow(gameObject);
        }
    }
}
