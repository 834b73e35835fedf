/*
 * Sets up the application-wide services in a fixed order when Initialize runs. It calls
 * base.Initialize, then BindSection, which creates or binds each service and sends one analytics
 * event per step, then InitInitializable. Several services are built by hand, stored in public
 * properties and also registered in Di, so later steps read earlier results straight from those
 * properties. The factory needs ErrorHandler and CoroutineManager, the resource system needs the
 * factory, the GUI resolves the resource context manager, and the scene loader and debug section
 * read GuiManager. On disposal the debug section is released first, then the DisposableManager.
 */
using System.Linq;
using Talvitec.Analytics.Client;
using Talvitec.Jas.Client.Applications;
using Talvitec.Jas.Client.Applications.Managers.Auth;
using Talvitec.Jas.Client.Core.Aggregators;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.CoroutineSystem;
using Talvitec.Jas.Client.Core.ErrorsHandling;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.GUI;
using Talvitec.Jas.Client.Core.GUI.ExampleImplementation.ResourceStorageGuiResourceLoader;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.Core.GUI.System.GUIVisualiser;
using Talvitec.Jas.Client.Core.Localizations;
using Talvitec.Jas.Client.Features.Camera;
using Talvitec.Jas.Client.Notifications;
using Talvitec.Jas.Client.Persistence;
using Talvitec.Jas.Client.Plugins;
using Talvitec.Jas.Client.Settings;
using Talvitec.Jas.Client.SocialNetwork;
using Talvitec.Jas.Client.UI;
using Talvitec.Jas.Client.UI.LobbyMainScreen;
using Talvitec.Jas.Client.UI.Progression;
using Talvitec.Jas.Client.WeeklyCalendar;
using UnityEngine;
using Zenject;
using Talvitec.Meta.Engine.Client;
using Talvitec.Meta.Engine.Core;
using Talvitec.Jas.Shared;
using Talvitec.Jas.Shared.Interfaces;
using Talvitec.Jas.Client.Plugins.Singular;
using Talvitec.Jas.Client.Utils;
using Talvitec.Jas.Client.Applications.Managers.PlayerSettings;
using Talvitec.Jas.Meta.Model;
using Services.ResourcesStorageService;
using System;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Client.UnityLogging;

namespace Talvitec.Jas.Client.SceneManagement.Flow
{
    public class ApplicationContainer : BaseContainer
    {
        public ITimeProvider TimeProvider { get; private set; }
        public IGuiManager GuiManager { get; private set; }
        public IErrorHandler ErrorHandler { get; private set; }
        public ICoroutineManager CoroutineManager { get; private set; }
        public IProcessAggregatorsFactory ProcessAggregatorsFactory { get; private set; }
        public ISceneLoader SceneLoader { get; private set; }
        public ILocalizationManager Localization { get; private set; }
        /// <summary>
        /// Set only in the constructor; every binding below goes into this container, and the
        /// initialization pipeline resolves its states from it.
        /// </summary>
        public DiContainer Di { get; }

        /// <summary>
        /// Assigned only in InitDebugSection; BeforeContainerDispose dereferences it, so disposal
        /// expects Initialize to have completed.
        /// </summary>
        private DebugSection _debug;
        private DisposableManager _disposableManager;
        private InitializableManager _initializableManager;
        /// <summary>
        /// Used by TrackAppInitStep from the first step of BindSection onward, so it must be
        /// supplied before Initialize is called.
        /// </summary>
        private IAnalyticsClient _analyticsClient;

        public ApplicationContainer(DiContainer di, IAnalyticsClient analyticsClient)
        {
            Di = di;
            _analyticsClient = analyticsClient;
        }

        /// <summary>
        /// InitInitializable runs last so the InitializableManager is resolved only after every
        /// binding made in BindSection exists, and it can collect any IInitializable bindings among
        /// them.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            BindSection();
            InitInitializable();
        }

        /// <summary>
        /// Order matters here. InitErrorHandler and InitCoroutineManager must precede
        /// InitProcessAggregatorFactory, whose constructor takes both. BindResourceSystem reads
        /// ProcessAggregatorsFactory. InitGui resolves the context manager bound by
        /// BindResourceSystem. InitSceneLoader and InitDebugSection read GuiManager.
        /// </summary>
        private void BindSection()
        {
            TrackAppInitStep("BindSection");
            InitDebugRenderer();
            BindLightingManager();
            InitSocialNetworkManager();
            InitLocalization();
            InitAmountResolvers();
            InitErrorHandler();
            InitCoroutineManager();
            BindProcessAggregator();
            BindSubscribeAggregator();
            InitProcessAggregatorFactory();
            BindResourcesAggregator();
            BindResourceSystem();
            BindAtlasLoader();
            InitGui();
            InitSceneLoader();
            InitDebugSection();
            InitSounds();
            BindNotifications();
            BindHelpers();
            BindCalendarStorage();
        }

        private void BindCalendarStorage()
        {
            Di.Bind<VisitedCalendarsStorage>().AsSingle();
        }

        /// <summary>
        /// Both managers are bound as singletons and resolved here. Only the InitializableManager
        /// is run now; the DisposableManager is kept for BeforeContainerDispose.
        /// </summary>
        private void InitInitializable()
        {
            TrackAppInitStep("InitInitializable");
            Di.Bind<InitializableManager>().AsSingle();
            _initializableManager = Di.Resolve<InitializableManager>();

            Di.Bind<DisposableManager>().AsSingle();
            _disposableManager = Di.Resolve<DisposableManager>();

            _initializableManager.Initialize();
        }

        private void InitSocialNetworkManager()
        {
            Di.Bind<IAuthFactorManager>().To<AuthFactorManager>().AsSingle();
            // Both are singletons, and ISocialNetworkManager resolves to FakeSocialNetworkManager.
            Di.Bind<ISocialNetworkManager>().To<FakeSocialNetworkManager>().AsSingle();
        }

        private void InitDebugSection()
        {
            TrackAppInitStep("InitDebugSection");
            // Needs GuiManager, so this step must come after InitGui. The same instance is bound,
            // so the IDebugInfoManager injected elsewhere is the object wrapped by _debug.
            var debugInfoManager = new DebugInfoManager(GuiManager);
            _debug = new DebugSection(debugInfoManager, ProcessAggregatorsFactory);
            Di.Bind<IDebugInfoManager>().FromInstance(debugInfoManager).AsSingle();
        }

        private void BindAtlasLoader()
        {
            TrackAppInitStep("BindAtlasLoader");
            // Built once through Di so its dependencies are injected. It is then bound as that
            // instance under its own type and all its interfaces, so every resolve returns the
            // same object.
            var guiAtlasLoader = Di.Instantiate<GuiAtlasLoader>();
            Di.BindInterfacesAndSelfTo<GuiAtlasLoader>().FromInstance(guiAtlasLoader);
        }

        private void InitSceneLoader()
        {
            TrackAppInitStep("InitSceneLoader");
            SceneLoader = new SceneLoader(GuiManager, CoroutineManager, ProcessAggregatorsFactory);
        }

        private void InitProcessAggregatorFactory()
        {
            TrackAppInitStep("InitProcessAggregatorFactory");
            // The same instance is kept in the property and bound in Di, so code that uses the
            // property and code that resolves the interface share one factory.
            ProcessAggregatorsFactory = new ProcessAggregatorsFactory(ErrorHandler, CoroutineManager);
            Di.Bind<IProcessAggregatorsFactory>().FromInstance(ProcessAggregatorsFactory);
        }

        private void BindSubscribeAggregator()
        {
            TrackAppInitStep("BindSubscribeAggregator");
            // Transient, so each resolve creates a new SubscribeAggregator instead of sharing one.
            Di.Bind<SubscribeAggregator>().FromNew().AsTransient();
        }

        private void BindProcessAggregator()
        {
            TrackAppInitStep("BindProcessAggregator");
            // Transient, so each resolve of IProcessAggregator returns a fresh ProcessAggregator.
            Di.Bind<IProcessAggregator>().To<ProcessAggregator>().FromNew().AsTransient();
        }

        private void BindResourcesAggregator()
        {
            TrackAppInitStep("BindResourcesAggregator");
            Di.Bind<IResourcesAggregator>().To<ResourcesAggregator>().FromNew().AsTransient();
        }

        private void BindLightingManager()
        {
            TrackAppInitStep("BindLightingManager");
            Di.BindInterfacesAndSelfTo<SceneLightingManager>().AsSingle();
        }

        private void BindResourceSystem()
        {
            TrackAppInitStep("BindResourceSystem");
            var processAggregatorFactory = ProcessAggregatorsFactory;
            // The resource system and all four contexts share this one IdGenerator and the same
            // factory.
            var idGenerator = new IdGenerator();
            var resourceSystem = new Services.ResourcesStorageService.ResourceSystem(processAggregatorFactory, idGenerator);

            var gameResourcesContext = new GameResourcesContext(resourceSystem, processAggregatorFactory, idGenerator);
            var lobbyResourcesContext = new LobbyResourcesContext(resourceSystem, processAggregatorFactory, idGenerator);
            var embeddedGuiResourceContext =
                new EmbeddedGuiResourcesContext(resourceSystem, processAggregatorFactory, idGenerator);
            var commonGuiResourceContext =
                new CommonGuiResourcesContext(resourceSystem, processAggregatorFactory, idGenerator);

            // Each context is registered with one shared manager, which GUI code later uses to
            // load views and resources.
            var resourceContextManager = new ResourcesContextManager();
            resourceContextManager.RegisterContext(gameResourcesContext);
            resourceContextManager.RegisterContext(lobbyResourcesContext);
            resourceContextManager.RegisterContext(embeddedGuiResourceContext);
            resourceContextManager.RegisterContext(commonGuiResourceContext);

            // Starts the context registered under this name right away, before InitGui builds the
            // view spawner and resolver on top of the same manager.
            resourceContextManager.DownloadContext("embeddedUiResourceContext");

            Di.Bind<IResourceSystem>().FromInstance(resourceSystem);
            Di.Bind<IResourceContextManager>().FromInstance(resourceContextManager);
        }

        private void InitDebugRenderer()
        {
            TrackAppInitStep("InitDebugRenderer");
            UnityDebugRendererManagerDisabler.Init();
        }

        private void InitGui()
        {
            TrackAppInitStep("InitGui");
            // Resolves the manager bound in BindResourceSystem, so that step must already have
            // run.
            var resourceContextManager = Di.Resolve<IResourceContextManager>();
            var viewResolver = new GuiViewResolver(resourceContextManager);
            // FindObjectOfType returns the first active loaded object of this type, or null if
            // there is none. The result is shared by the visualizer, the manager context and the
            // canvas settings controller.
            UguiGameObjectReferences referencesObject = UnityEngine.Object.FindObjectOfType<UguiGameObjectReferences>();
            var uguiViewSpawner = new UguiViewSpawner(new ResourceStorageGuiResourceLoader(resourceContextManager));
            AbstractGUIVisualiser visualizer = new UguiVisualizer(referencesObject);
            var guiManagerContext =
                new GUIManagerContext(uguiViewSpawner, viewResolver, visualizer, referencesObject, Di);
            // From here on GuiManager is set, and InitSceneLoader and InitDebugSection depend on
            // it.
            GuiManager = new GUIManager(guiManagerContext);

            // The controller is resolvable only through its interfaces, not as its concrete type.
            Di.BindInterfacesTo<GuiCanvasSettingsController>().FromInstance(
                new GuiCanvasSettingsController(referencesObject, ProcessAggregatorsFactory)).AsSingle();

            Di.Bind<IGuiManager>().FromInstance(GuiManager);
        }

        private void InitLocalization()
        {
            TrackAppInitStep("InitLocalization");
            var localizationManager = new ManagerLocalization();
            Localization = localizationManager;
            // Initialize picks a current language. If that language is not in
            // GameSettings.Instance.AvailableLanguages, English is forced. For example, a current
            // language of German with only English and French available becomes English.
            localizationManager.Initialize();

            if (!GameSettings.Instance.AvailableLanguages.Contains(localizationManager.CurrentLang.Value))
            {
                localizationManager.SetCurrentLang(SystemLanguage.English);
            }

            Di.Bind<ILocalizationManager>().FromInstance(localizationManager);
        }

        private void InitAmountResolvers()
        {
            TrackAppInitStep("InitAmountResolvers");
            Di.Bind<AmountRewardResolver>().AsSingle();
            Di.Bind<RewardThingCountResolver>().AsSingle();
        }

        private void InitErrorHandler()
        {
            TrackAppInitStep("InitErrorHandler");
            ErrorHandler = new ErrorHandler();
            Di.Bind<IErrorHandler>().FromInstance(ErrorHandler);
        }

        private void InitCoroutineManager()
        {
            TrackAppInitStep("InitCoroutineManager");
            // The concrete type is kept in a local variable so its TimeProvider can be assigned
            // before the interface is bound.
            var coroutineManager = new Core.CoroutineSystem.DefaultImplementation.CoroutineManagers.CoroutineManager();
            CoroutineManager = coroutineManager;

            // The time provider is a MonoBehaviour on a newly created GameObject that also carries
            // the DontDestroyOnLoad component.
            var timeProviderGameObject = new GameObject("MonoBehaviourTimeProvider");
            timeProviderGameObject.AddComponent<DontDestroyOnLoad>();
            TimeProvider = timeProviderGameObject
                .AddComponent<Core.CoroutineSystem.DefaultImplementation.TimeProviders.MonoBehaviourTimeProvider>();
            // The coroutine manager gets its time source before either object is bound, so
            // anything that resolves ICoroutineManager finds it already wired.
            coroutineManager.TimeProvider = TimeProvider;
            Di.Bind<ICoroutineManager>().FromInstance(CoroutineManager);
            Di.Bind<ITimeProvider>().FromInstance(TimeProvider);
        }

        private void InitSounds()
        {
            TrackAppInitStep("InitSounds");
            // A single sound service instance is bound to the shared ISoundService contract.
            var soundService = new CoreGameplay.Ecs.Services.WwiseSoundService();
            Di.Bind<Talvitec.Jas.Shared.CoreGameplay.Ecs.Services.ISoundService>().FromInstance(soundService);
        }

        private void BindNotifications()
        {
            TrackAppInitStep("BindNotifications");
            Di.BindInterfacesTo<UnityMobileNotificationService>().AsSingle();
            Di.BindInterfacesTo<NotificationsScheduler>().AsSingle();
        }

        private void BindHelpers()
        {
            TrackAppInitStep("BindHelpers");
            // Instantiated through Di so its dependencies are injected, then bound as that single
            // instance under IPlayerIconProvider.
            var playerIconProvider = Di.Instantiate<PlayerIconColorProvider>();
            Di.BindInterfacesAndSelfTo<IPlayerIconProvider>().FromInstance(playerIconProvider);
            Di.Bind<MenuHelper>().AsSingle();
        }

        protected override void BeforeContainerDispose()
        {
            // The base cleanup runs first, then the debug section, then the DisposableManager,
            // which disposes any IDisposable bindings it collected.
            base.BeforeContainerDispose();
            _debug.Dispose();
            _disposableManager.Dispose();
        }

        private void TrackAppInitStep(string stepName)
        {
            // Each step is reported as an "app_init_step" event whose step is prefixed. For
            // example, "InitGui" is sent as "app_container_InitGui".
            _analyticsClient.CreateEvent("app_init_step").Set("step", $"app_container_{stepName}").Complete();
        }
    }
}
