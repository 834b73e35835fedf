using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using MetaServer;
using Services.ResourcesStorageService;
using Talvitec.Analytics.Client;
using Talvitec.Jas.Client.Analytics;
using Talvitec.Jas.Client.Applications.Managers.Auth;
using Talvitec.Jas.Client.Applications.Managers.BusReferences;
using Talvitec.Jas.Client.Applications.Managers.PlayerSettings;
using Talvitec.Jas.Client.ContentHighlightService;
using Talvitec.Jas.Client.Core.Aggregators;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.CoroutineSystem;
using Talvitec.Jas.Client.Core.CoroutineSystem.DefaultImplementation.CoroutineManagers;
using Talvitec.Jas.Client.Core.CoroutineSystem.DefaultImplementation.TimeProviders;
using Talvitec.Jas.Client.Core.ErrorsHandling;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.GUI;
using Talvitec.Jas.Client.Core.GUI.ExampleImplementation.ResourceStorageGuiResourceLoader;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.Core.Localizations;
using Talvitec.Jas.Client.LockedContentService;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.MetaTutorial;
using Talvitec.Jas.Client.Plugins.Singular;
using Talvitec.Jas.Client.SceneManagement;
using Talvitec.Jas.Client.Settings;
using Talvitec.Jas.Client.SocialNetwork;
using Talvitec.Jas.Client.UI;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Client.UI.Lobby.UIComponent;
using Talvitec.Jas.Shared;
using Talvitec.Meta.Engine.Api.Commons.Serialization.Json;
using Talvitec.Meta.Engine.Client;
using Talvitec.Meta.Engine.Commons;
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Meta.Engine.Core.Scripts.NeoLua;
using Talvitec.Meta.Engine.TestKit;
using UnityEngine;
using TalvitecJas.Tests.Meta;
using Xunit;
using Zenject;

namespace TalvitecJas.Tests.Lobby
{
    /// <summary>
    /// The meta client as InitializeMetaClientState joins it, signed in over the in-memory gateway
    /// with the meta server's handlers and game config (as Meta/MetaClient), keeping the pieces the
    /// lobby takes from the main container: the transport (whose lobby plays the other players),
    /// the gateway client, IMetaApi, and the main-thread time that runs the coroutines.
    /// </summary>
    internal sealed class LobbyClient
    {
        public TestKitGatewayTransport Transport { get; private set; }
        public GatewayClient GatewayClient { get; private set; }
        public PlayerManager LowLevelPlayerManager { get; private set; }
        public AutoReconnectMetaApi MetaApi { get; private set; }
        public PlayerManagerHighLevel PlayerManager { get; private set; }
        public AnalyticsClient Analytics { get; private set; }
        public TimeProviderManual MainThread { get; } = new TimeProviderManual();
        public ProcessAggregatorsFactory Processes { get; private set; }
        public CoroutineManager Coroutines { get; private set; }
        public DiContainer Di { get; } = new DiContainer();

        public static async Task<LobbyClient> SignIn()
        {
            Resources.RootFolder = GameResources.Folder;
            // A new device: its own prefs.
            Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
            var client = new LobbyClient();
            (client.Transport, _) = MetaClient.Gateway();
            var cache = new GameConfigCache(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")), GameEnvironmentKind.Local);
            client.GatewayClient = new GatewayClient(client.Transport, JsonSerializer.Instance, cache);
            client.LowLevelPlayerManager = new PlayerManager(client.GatewayClient, cache);
            client.MetaApi = new AutoReconnectMetaApi(client.Transport, client.GatewayClient, client.LowLevelPlayerManager);

            client.Analytics = new AnalyticsClient(new CompositeAnalyticsEventStorage(new List<IAnalyticsEventsStorage>()), new AnalyticsSystemTimeFactory());
            var forwarder = new PlayerMetaAnalyticsEventsForwarder(GameEnvironmentKind.Local, () => client.PlayerManager, client.Analytics);
            client.Coroutines = new CoroutineManager { TimeProvider = client.MainThread };
            client.Processes = new ProcessAggregatorsFactory(new ErrorHandler(), client.Coroutines);
            client.PlayerManager = new PlayerManagerHighLevel(new JasPlayerManager(client.MetaApi), null, client.Processes, forwarder,
                new SingularController(), new DateTimeProvider(client.GatewayClient));
            await client.PlayerManager.Auth(new AuthFactorManager().GetPlayerAuthFactors());
            client.BindMainContainer();
            return client;
        }

        /// <summary>
        /// What the lobby takes from the main container, bound as ApplicationContainer (its
        /// resource contexts and InitGui), MainContainer and InitializeMetaClientState bind it.
        /// </summary>
        private void BindMainContainer()
        {
            var errorHandler = new ErrorHandler();
            var idGenerator = new IdGenerator();
            var resourceSystem = new ResourceSystem(Processes, idGenerator);
            var contexts = new ResourcesContextManager();
            contexts.RegisterContext(new LobbyResourcesContext(resourceSystem, Processes, idGenerator));
            contexts.RegisterContext(new EmbeddedGuiResourcesContext(resourceSystem, Processes, idGenerator));
            contexts.RegisterContext(new CommonGuiResourcesContext(resourceSystem, Processes, idGenerator));
            contexts.DownloadContext("embeddedUiResourceContext");
            contexts.DownloadContext("commonUiResourceContext");
            contexts.DownloadContext("lobbyResourcesContext");
            var localization = new ManagerLocalization();

            Di.Bind<IErrorHandler>().FromInstance(errorHandler);
            Di.Bind<ICoroutineManager>().FromInstance(Coroutines);
            Di.Bind<IProcessAggregatorsFactory>().FromInstance(Processes);
            Di.Bind<IProcessAggregator>().To<ProcessAggregator>().FromNew().AsTransient();
            Di.Bind<SubscribeAggregator>().FromNew().AsTransient();
            Di.Bind<IResourceContextManager>().FromInstance(contexts);
            Di.Bind<IResourcesAggregator>().To<ResourcesAggregator>().FromNew().AsTransient();
            Di.Bind<ILocalizationManager>().FromInstance(localization);
            Di.Bind<IAnalyticsClient>().FromInstance(Analytics);
            Di.Bind<IManagerPlayerSettings>().FromInstance(new ManagerPlayerSettings());
            Di.Bind<IMetaApi>().FromInstance(MetaApi);
            Di.Bind<IPlayerManagerHighLevel>().FromInstance(PlayerManager);
            Di.Bind<ISocialNetworkManager>().To<FakeSocialNetworkManager>().AsSingle();
            // As InitializeContentLocker.
            Di.Bind<IMetaTutorialStateStorage>().To<MetaTutorialStateInPrefsStorage>().AsSingle();
            Di.Bind<ITutorialLockedContentManager>().To<TutorialLockedContentManager>().AsSingle();
            Di.Bind<ILockedContentManager>().FromInstance(new LockedContentManager(new ILockedContentManager[]
            {
                Di.Resolve<ITutorialLockedContentManager>(), new LeaguesLockedContentManager(PlayerManager),
            }));

            var references = UnityEngine.Object.Instantiate(Resources.Load<UguiGameObjectReferences>("UI/UguiGameObjectReferences"));
            Di.Bind<IGuiManager>().FromInstance(new GUIManager(new GUIManagerContext(
                new UguiViewSpawner(new ResourceStorageGuiResourceLoader(contexts)), new GuiViewResolver(contexts),
                new UguiVisualizer(references), references, Di)));
        }

        /// <summary>
        /// The lobby's child container with the meta tutorial bound as LobbyContainer.BindSection
        /// binds it, with the services its actions' locator takes.
        /// </summary>
        public DiContainer Lobby()
        {
            var lobby = Di.CreateSubContainer();
            lobby.BindInterfacesTo<ContentHighlightController>().AsSingle();
            lobby.Bind<ArmorySelectionService>().AsSingle();
            lobby.Bind<IBusReferences>().To<BusReferences>().AsSingle();
            lobby.Bind<ChangeNicknameController>().AsSingle();
            lobby.Bind<MetaTutorialActionsServiceLocator>().AsSingle();
            lobby.Bind<MetaTutorialBehaviourFactory>().AsSingle();
            lobby.BindInterfacesTo<MetaTutorialEventsAggregator>().AsSingle();
            lobby.BindInterfacesTo<MetaTutorialController>().AsSingle();
            return lobby;
        }

        /// <summary>Main-thread frames until the condition holds, at most 10 seconds.</summary>
        public async Task Frames(Func<bool> until)
        {
            var clock = Stopwatch.StartNew();
            while (!until() && clock.Elapsed < TimeSpan.FromSeconds(10))
            {
                MainThread.Update(0.02f);
                await Task.Delay(1);
            }
            Assert.True(until());
        }

        /// <summary>Runs main-thread frames until the task ends, and gives its result.</summary>
        public async Task<T> Run<T>(Task<T> task)
        {
            await Frames(() => task.IsCompleted);
            return await task;
        }
    }
}
