/*
 * Holds application-wide services. Most members forward to the wrapped ApplicationContainer. The
 * developer console, player settings, matchmaking service and resource systems are created in
 * Initialize and stay null until it runs. Initialize also registers the developer console and the
 * app developer console context in the DI container, and picks the matchmaking implementation from
 * the current environment kind.
 */
using System;
using Talvitec.Jas.Client.Applications.Managers.DeveloperTools;
using Talvitec.Jas.Client.Applications.Managers.PlayerSettings;
using Talvitec.Jas.Client.Core.Aggregators;
using Talvitec.Jas.Client.Core.CoroutineSystem;
using Talvitec.Jas.Client.Core.ErrorsHandling;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.Core.Localizations;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.MatchMaking;
using Talvitec.Jas.Client.SceneManagement.Flow;
using Services.ResourcesStorageService;
using Talvitec.Jas.Client.Settings;
using Talvitec.Jas.Client.Tools;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Shared;
using Talvitec.Jas.Shared.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs;
using Talvitec.Jas.Shared.Interfaces;
using Talvitec.Jas.Shared.MatchMaking;
using Talvitec.Jas.Shared.Model;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Zenject;
using GameId = Talvitec.Jas.Shared.Model.GameId;

namespace Talvitec.Jas.Client.SceneManagement
{
    public class MainContainer : BaseContainer
    {
        public ITimeProvider TimeProvider => _applicationContainer.TimeProvider;
        public IErrorHandler ErrorHandler => _applicationContainer.ErrorHandler;
        public IProcessAggregatorsFactory ProcessAggregatorsFactory => _applicationContainer.ProcessAggregatorsFactory;
        public ICoroutineManager CoroutineManager => _applicationContainer.CoroutineManager;
        public ISceneLoader SceneLoader => _applicationContainer.SceneLoader;
        public IGuiManager GuiManager => _applicationContainer.GuiManager;
        public IManagerDevelopersConsole DevelopersConsole { get; private set; }
        public IManagerPlayerSettings PlayerSettings { get; private set;  }
        public IMatchMakingService MatchMakingService { get; private set; }
        public IResourceContextManager ResourceContextSystem { get; private set; }
        public IResourceSystem ResourceSystem { get; private set; }
        public ILocalizationManager Localization => _applicationContainer.Localization;
        public DiContainer Di => _applicationContainer.Di;

        private readonly ApplicationContainer _applicationContainer;
        
        public MainContainer(ApplicationContainer applicationContainer)
        {
            _applicationContainer = applicationContainer;
        }

        public override void Initialize()
        {
            base.Initialize();
            PlayerSettings = new ManagerPlayerSettings();
            DevelopersConsole = Di.Instantiate<ManagerDevelopersConsole>();
            // Registered twice, once with the base container's Bind and once in Di under every
            // interface it implements; both registrations point at the same instance.
            Bind<IManagerDevelopersConsole>(DevelopersConsole);
            Di.BindInterfacesTo<ManagerDevelopersConsole>().FromInstance(DevelopersConsole);
            
            var developerMenuContext = Di.Instantiate<AppDeveloperConsoleContext>();
            Di.BindInterfacesTo<AppDeveloperConsoleContext>().FromInstance(developerMenuContext);
            Bind(developerMenuContext);
            
            InitMatchMaking();
            UnityDebugRendererManagerDisabler.Init();
            InitResourceSystem();
        }

        private void InitResourceSystem()
        {
            // Both resource systems come from the shared DI container rather than being created
            // here.
            ResourceSystem = Di.Resolve<IResourceSystem>();
            ResourceContextSystem = Di.Resolve<IResourceContextManager>();
        }

        private void InitMatchMaking()
        {
            // Simulation environments use the fake service alone, preloaded with one matched game.
            if (GameSettings.Instance.GetCurrentEnvironment().environment == GameEnvironmentKind.Simulation)
            {
                // Whitespace-only cheat values count as unset. Example: with no cheat map or mode
                // set, the match uses map BastionTerminal and mode BeaconRush. With a cheat mode
                // string, GameMode.Parse turns it into the mode.
                string map = !string.IsNullOrWhiteSpace(MatchMakingServiceCheat.Map)
                    ? MatchMakingServiceCheat.Map
                    : "BastionTerminal";
                GameMode gameMode = !string.IsNullOrWhiteSpace(MatchMakingServiceCheat.GameMode)
                    ? GameMode.Parse(MatchMakingServiceCheat.GameMode)
                    : GameMode.BeaconRush;
                
                // Each Initialize gives the fake match a fresh random game id and an empty
                // read-only bundle snapshot.
                FakeMatchMakingService.Instance.matchedGame = new MatchedGame(
                        new GameId(Guid.NewGuid().ToString()),
                        new GameServer("localhost", 9050),
                        gameMode,
                        GameData.Readonly(BundleSnapshot.Empty),
                        map: map);

                MatchMakingService = FakeMatchMakingService.Instance;
            }
            else
            {
                var buildInfo = InGameBuildInfo.Instance;
                // Example: build version 1.4 and build number 211 give the client version string
                // 1.4.211.
                var version = new ClientVersion(buildInfo.BuildVersion + "." + buildInfo.BuildNumber);
                
                // Outside simulation, the fake service and the real service built on the meta API
                // are held together in one switchable wrapper.
                MatchMakingService = new SwitchableMatchmakingService(
                    FakeMatchMakingService.Instance,
                    new MatchMakingService(
                        Di.Resolve<IMetaApi>(),
                        version));
            }
        }
    }
}
