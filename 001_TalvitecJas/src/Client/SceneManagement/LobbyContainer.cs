/*
 * Builds the lobby's dependency-injection scope as a Zenject sub-container of the main container
 * and fills it with the lobby's services, view controllers, go-to-battle checks, tutorial,
 * subscription and debug bindings. The constructor runs in a fixed order: it reads the environment
 * settings from the parent, creates the sub-container, binds everything, then creates the
 * initializable and disposable managers and initializes. The LobbyFsm instance is both bound into
 * the container and exposed as Fsm, so the owner and the injected classes share one machine. On
 * disposal the DisposableManager runs after the base cleanup.
 */
using Talvitec.Jas.Client.Applications.Managers.BusReferences;
using Talvitec.Jas.Client.Applications.Managers.DeveloperTools;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.Features.Camera;
using Talvitec.Jas.Client.MetaTutorial;
using Talvitec.Jas.Client.Offers;
using Talvitec.Jas.Client.RateUs;
using Talvitec.Jas.Client.SceneManagement.GoToBattleSequence;
using Talvitec.Jas.Client.SceneManagement.LevelUpRewards;
using Talvitec.Jas.Client.Settings;
using Talvitec.Jas.Client.Shop;
using Talvitec.Jas.Client.Subscriptions;
using Talvitec.Jas.Client.UI.LobbyMainScreen;
using Talvitec.Jas.Client.UI.Notifications;
using Talvitec.Jas.Client.ContentHighlightService;
using Talvitec.Jas.Client.View;
using Talvitec.Jas.Client.View.Hangar;
using Talvitec.Jas.Client.WeeklyCalendar;
using Zenject;
using DisposableManager = Zenject.DisposableManager;
using Talvitec.Jas.Client.UI.Lobby.UIComponent;

namespace Talvitec.Jas.Client.SceneManagement
{
    public class LobbyContainer : BaseContainer
    {
        /// <summary>
        /// Read from the parent container before the sub-container exists, because BindSquadHelpers
        /// needs it to decide which squad service to bind.
        /// </summary>
        private readonly CurrentClientEnvironmentSettings _environmentSettings;
        public LobbyContainer(DiContainer mainContainer)
        {
            _environmentSettings = mainContainer.Resolve<CurrentClientEnvironmentSettings>();
            // Must come first: Container is null until this runs, and every bind step below writes
            // into it.
            InitContainer(mainContainer);
            BindSection();
            InitManagers();
            // Called only after all bindings exist, so each IInitializable bound in BindSection is
            // initialized here while the container is being built.
            _initializableManager.Initialize();
        }
        
        /// <summary>
        /// Child of the main container: lookups not bound here fall through to the parent, while
        /// lobby bindings stay invisible to the parent and go away with this container.
        /// </summary>
        public DiContainer Container { get; private set; }
        public LobbyFsm Fsm { get; private set; }

        private DisposableManager _disposableManager;
        private InitializableManager _initializableManager;

        private void BindSection()
        {
            // Created by hand rather than by the container, so the same instance can be exposed
            // through Fsm and also injected into other lobby classes.
            Fsm = new LobbyFsm();
            Container.BindInterfacesAndSelfTo<LobbyFsm>().FromInstance(Fsm).AsSingle();
            BindHangarModel();
            Container.BindInterfacesAndSelfTo<FactionViewService>().AsSingle();
            Container.Bind<ISceneReferencesManager>().To<SceneReferencesManager>().AsSingle();
            Container.BindInterfacesTo<ContentHighlightController>().AsSingle();
            BindGoToBattleHelpers();
            BindLobbyViewContainer();
            BindCurrenciesViewService();
            BindViewPlayerPanel();
            BindCamera();
            BuildCharacterBuilder();
            BindArmory();
            BindHangar();
            BindShop();
            BindSquadHelpers();
            BindReferencesBus();
            BindRateUs();
            Container.Bind<ChangeNicknameController>().AsSingle();
            Container.BindInterfacesTo<RewardScreensQueue>().AsSingle();
            Container.BindInterfacesAndSelfTo<LevelUpController>().AsSingle();
            BindNotifications();
            BindSubscriptions();
            BindMetaTutorial();
            BindDebug();
            Container.BindInterfacesAndSelfTo<GuiScreensCache>().AsSingle();
            Container.BindInterfacesAndSelfTo<LobbyResourcesCache>().AsSingle();
        }

        /// <summary>
        /// Registers the match-entry controller, the pre-battle check steps and their executor. The
        /// step classes are bound only under their interfaces, so nothing can resolve them by their
        /// concrete types.
        /// </summary>
        private void BindGoToBattleHelpers()
        {
            Container.Bind<GoToMatchController>().AsSingle();
            Container.BindInterfacesTo<GoToBattleStepCheckLockedRentedContent>().AsSingle();
            Container.BindInterfacesTo<GoToBattleStepCheckUncompletedTutor>().AsSingle();
            Container.BindInterfacesTo<GoToBattleStepCheckNonAssignedCharacters>().AsSingle();
            Container.BindInterfacesTo<GoToBattleStepCheckNonAssignedWeapons>().AsSingle();
            Container.Bind<GoToBattleSequenceExecutor>().AsSingle();
        }

        private void InitContainer(DiContainer mainContainer)
        {
            Container = mainContainer.CreateSubContainer();
        }

        /// <summary>
        /// Bound and resolved after BindSection, so the managers are built with the full set of
        /// lobby bindings in place. Resolving them earlier would leave out services that are bound
        /// later.
        /// </summary>
        private void InitManagers()
        {
            Container.Bind<InitializableManager>().AsSingle();
            _initializableManager = Container.Resolve<InitializableManager>();
            Container.Bind<DisposableManager>().AsSingle();
            _disposableManager = Container.Resolve<DisposableManager>();
        }

        private void BindLobbyViewContainer()
        {
            // Instantiate builds the service with its dependencies injected from this container
            // but does not bind it. The next line exposes that single instance under the interface
            // type and its base interfaces.
            LobbyMenuStatesService lobbyMenuStates = Container.Instantiate<LobbyMenuStatesService>();
            Container.BindInterfacesAndSelfTo<ILobbyMenuStates>().FromInstance(lobbyMenuStates);
        }

        private void BindCurrenciesViewService()
        {
            // Follows the same instantiate-then-bind pattern as BindLobbyViewContainer: consumers
            // reach the instance only through the interface.
            CurrenciesViewService currenciesViewService = Container.Instantiate<CurrenciesViewService>();
            Container.BindInterfacesAndSelfTo<ICurrenciesViewService>().FromInstance(currenciesViewService);
        }

        private void BindCamera()
        {
            // Follows the same pattern: one injected MetaCameraManager, reachable through
            // IMetaCameraManager rather than its concrete type.
            MetaCameraManager cameraManager = Container.Instantiate<MetaCameraManager>();
            Container.BindInterfacesAndSelfTo<IMetaCameraManager>().FromInstance(cameraManager);
        }

        private void BindShop()
        {
            Container.BindInterfacesTo<ShopSceneController>().AsSingle();
        }

        private void BuildCharacterBuilder()
        {
            Container.BindInterfacesTo<CharacterBuilderFactory>().AsSingle();
        }

        private void BindArmory()
        {
            Container.Bind<ArmorySelectionService>().AsSingle();
        }

        private void BindHangar()
        {
            // The controller instance is exposed as IHangarViewService. The concrete
            // HangarViewController type itself is not bound.
            HangarViewController hangarViewController = Container.Instantiate<HangarViewController>();
            Container.BindInterfacesAndSelfTo<IHangarViewService>().FromInstance(hangarViewController);
        }

        private void BindViewPlayerPanel()
        {
            // Follows the same pattern: the one LobbyPlayerPanelService instance is resolved
            // through ILobbyPlayerPanel.
            LobbyPlayerPanelService lobbyPlayerPanelService = Container.Instantiate<LobbyPlayerPanelService>();
            Container.BindInterfacesAndSelfTo<ILobbyPlayerPanel>().FromInstance(lobbyPlayerPanelService);
        }

        private void BindHangarModel()
        {
            Container.Bind<HangarModel>().AsSingle();
        }
        
        private void BindSquadHelpers()
        {
            // Example: if the environment settings report the "squads" feature as disabled, a
            // plain new ViewClientDisabledSquadService is bound, built without injection.
            // Otherwise ViewClientSquadService is instantiated through the container. In both
            // cases consumers resolve IViewClientSquadService and get one instance.
            IViewClientSquadService serviceToBind = _environmentSettings.IsFeatureDisabled("squads")
                ? new ViewClientDisabledSquadService()
                : Container.Instantiate<ViewClientSquadService>();

            Container.BindInterfacesAndSelfTo<IViewClientSquadService>().FromInstance(serviceToBind);
        }

        private void BindReferencesBus()
        {
            Container.Bind<IBusReferences>().To<BusReferences>().AsSingle();
        }

        private void BindMetaTutorial()
        {
            Container.Bind<MetaTutorialActionsServiceLocator>().AsSingle();
            Container.Bind<MetaTutorialBehaviourFactory>().AsSingle();
            Container.BindInterfacesTo<MetaTutorialEventsAggregator>().AsSingle();
            Container.BindInterfacesTo<MetaTutorialController>().AsSingle();
        }

        private void BindNotifications()
        {
            Container.Bind<CalendarNotificationsHelper>().AsSingle();
            Container.Bind<NotificationsHelper>().AsSingle();
        }

        private void BindSubscriptions()
        {
            Container.Bind<SubscriptionWidgetService>().AsSingle();
            Container.BindInterfacesAndSelfTo<SubscriptionPurchaseController>().AsSingle();
            Container.Bind<OffersController>().AsSingle();
            Container.BindInterfacesAndSelfTo<OffersViewService>().AsSingle();
            Container.Bind<RentedItemPurchaseController>().AsSingle();
            Container.Bind<ExpiredSubscriptionController>().AsSingle();
        }

        private void BindDebug()
        {
            // Each debug context is instantiated once and bound under its interfaces. That same
            // instance is then passed to the base container's Bind.
            var metaDebugContext = Container.Instantiate<MetaDeveloperConsoleContext>();
            Container.BindInterfacesTo<MetaDeveloperConsoleContext>().FromInstance(metaDebugContext);
            Bind(metaDebugContext);

            var offersDebugContext = Container.Instantiate<OffersDeveloperConsoleContext>();
            Container.BindInterfacesTo<OffersDeveloperConsoleContext>().FromInstance(offersDebugContext);
            Bind(offersDebugContext);
        }

        private void BindRateUs()
        {
            // Bound under its interfaces and its own type, so LobbyState can resolve RateUsManager
            // directly after building the container.
            var rateUsManager = Container.Instantiate<RateUsManager>();
            Container.BindInterfacesAndSelfTo<RateUsManager>().FromInstance(rateUsManager);
            Bind(rateUsManager);
        }

        /// <summary>
        /// Runs the base cleanup first, then disposes the lobby's IDisposable bindings through the
        /// manager created in InitManagers.
        /// </summary>
        protected override void BeforeContainerDispose()
        {
            base.BeforeContainerDispose();
            _disposableManager.Dispose();
        }
    }
}
