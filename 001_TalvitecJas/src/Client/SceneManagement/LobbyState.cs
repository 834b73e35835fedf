/*
 * Lobby application state: it declares the loading work for entering and leaving the lobby and,
 * while active, owns the lobby DI scope and the lobby's screen state machine. Loading first
 * applies scene-agnostic quality settings and downloads the lobby resource context. After
 * activation it adds the main screen, hangar and shop scenes and applies scene-dependent quality.
 * Unloading releases the same context. CustomEnter builds a fresh LobbyContainer, points the GUI
 * manager at it, wires the go-to-match and battle-redirect events and starts the FSM at
 * OffersUpdateState; CustomExit tears all of this down.
 */
using System.Collections;
using System.Collections.Generic;
using Talvitec.Analytics.Client;
using Talvitec.Jas.Client.Applications.Managers.Auth;
using Talvitec.Jas.Client.Core.Aggregators;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.Offers;
using Talvitec.Jas.Client.Persistence;
using Talvitec.Jas.Client.RateUs;
using Talvitec.Jas.Client.SceneManagement.States;
using Services.ResourcesStorageService;
using Talvitec.Jas.Client.Settings;
using Talvitec.Jas.Client.Subscriptions;
using Talvitec.Jas.Client.UI;
using Talvitec.Jas.Client.Utils;
using Talvitec.Jas.Client.WeeklyCalendar;
using Talvitec.Jas.Shared.CoreGameplay.Ecs;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using UnityEngine.SceneManagement;
using Zenject;
using Talvitec.Jas.Client.Core.Components;

namespace Talvitec.Jas.Client.SceneManagement
{
    public sealed class LobbyState : BaseApplicationState, IRequiredLoading
    {
        /// <summary>
        /// Shared by the download and release steps, so entering and leaving handle the same
        /// context list. LobbyMatchMakingState names the same key.
        /// </summary>
        private static readonly List<string> RequiredContexts = new()
        {
            "lobbyResourcesContext",
        };

        private readonly ILoadingState _loadingState;
        [Inject]
        private readonly ISoundService _soundService;
        [Inject] 
        private readonly MenuHelper _menuHelper;
        private readonly IProcessAggregator _processAggregator;
        private readonly ISceneLoader _sceneLoader;
        private readonly SubscribeAggregator _subscribeAggregator = new();
        private LobbyContainer _lobbyContainer;
        /// <summary>
        /// Valid only between CustomEnter and CustomExit. Outside that window _lobbyContainer is
        /// null, and reading Fsm throws.
        /// </summary>
        private LobbyFsm Fsm => _lobbyContainer.Fsm;
        private BaseMatchMakingState _matchMakingState;
        private readonly IGuiManager _guiManager;

        public LobbyState(ApplicationBlackboard blackboard, ILoadingState loadingState, IAnalyticsClient analyticsClient) 
            : base(blackboard, analyticsClient)
        {
            _loadingState = loadingState;
            _guiManager = blackboard.Main.GuiManager;
            // Created once per LobbyState and reused by every loading step this state builds.
            _processAggregator = blackboard.Main.ProcessAggregatorsFactory.Create();
            _sceneLoader = blackboard.Main.SceneLoader;
        }

        public IList<ILoadingStep> GetStepsBeforeSceneActivation()
        {
            List<ILoadingStep> steps = new();
            // Runs before scene activation, so the lobby quality location is set before the
            // downloads and scene loads that follow.
            var setupQualityParamsStep = new IEnumeratorLoadingStep(_processAggregator, SetSceneAgnosticQualityParams(), 
                10f);
            steps.Add(setupQualityParamsStep);
            var downloadResources = new DownloadResourcesContextsLoading(Blackboard.Main.ResourceContextSystem, _processAggregator, 
                RequiredContexts, 200f);
            steps.Add(downloadResources);
            return steps;
        }

        public IList<ILoadingStep> GetStepsAfterSceneActivation()
        {
            // Scenes load additively in the listed order. The quality step comes last so its
            // parameters apply once these scenes are loaded.
            return new List<ILoadingStep>
            {
                new LoadSceneStep(_processAggregator, "MainScreenScene", 50f,LoadSceneMode.Additive),
                new LoadSceneStep(_processAggregator, "EmpyrealHangar", 150f,LoadSceneMode.Additive),
                new LoadSceneStep(_processAggregator,"ShopScene", 10f,LoadSceneMode.Additive),
                new IEnumeratorLoadingStep(_processAggregator, SetSceneDependentQualityParams(), 10f),
            };
        }

        private static IEnumerator SetSceneAgnosticQualityParams()
        {
            GameQualityManager.SetLocation(GameQualityLocation.Lobby);
            GameQualityManager.ApplySceneAgnosticParams();
            yield return null;
        }

        private static IEnumerator SetSceneDependentQualityParams()
        {
            // The first yield defers ApplySceneDependentParams by one step of the enumerator,
            // after the additive scene loads listed before it.
            yield return null;
            GameQualityManager.ApplySceneDependentParams();
            yield return null;
        }

        public IList<ILoadingStep> GetUnloadSteps()
        {
            var steps = new List<ILoadingStep>();
            var downloadResources = new ReleaseAssetsLoadingStep(Blackboard.Main.ResourceContextSystem, _processAggregator, RequiredContexts,
                50f);
            steps.Add(downloadResources);
            return steps;
        }

        private void InitFsm()
        {
            Registry<OffersUpdateState>();
            Registry<WeeklyCalendarState>();
            Registry<MainScreenState>();
            Registry<ScreenSettingsState>();
            Registry<AccountProgressionState>();
            Registry<QuestScreenState>();
            Registry<ArmoryHubScreenState>();
            Registry<CharactersArmoryShopScreenState>();
            Registry<WeaponArmoryShopScreenState>();
            Registry<HangarState>();
            Registry<ShopHubScreenState>();
            Registry<LootBoxesShopState>();
            Registry<UpgradeTokensShopState>();
            Registry<CurrencyShopState>();
            Registry<SubscriptionsShopState>();
            Registry<HangarRebuildState>();
            // Built with new rather than by the container, so it goes through the injecting
            // Registry overload. The screen states above are already injected by Instantiate and
            // skip a second injection.
            _matchMakingState = new LobbyMatchMakingState(Blackboard, _loadingState, AnalyticsClient);
            Registry(_matchMakingState, true);
            // Subscribed once per enter; the aggregator drops it in CustomExit.
            _subscribeAggregator.ListenEvent<GameEventSimpleArg<string>>(_matchMakingState.OnBattleRedirect, HandleBattleRedirect);
            // Every lobby visit starts on the offers update screen state.
            Fsm.Start<OffersUpdateState>();

            // Hands the running FSM to the auth factor manager, which is resolved through the
            // lobby container.
            _lobbyContainer.Container.Resolve<IAuthFactorManager>().SetScreensFsm(Fsm);
        }

        protected override void CustomEnter()
        {
            base.CustomEnter();
            _menuHelper.IncrementMenuOpen();
            // A new container is built on each entry. CustomExit disposes the previous one and
            // nulls the field, so nothing from an earlier visit is reused.
            _lobbyContainer = new LobbyContainer(Blackboard.Main.Di);
            var rateUsManager = _lobbyContainer.Container.Resolve<RateUsManager>();
            // GUI lookups resolve from the lobby container until CustomExit clears the override.
            _guiManager.SetOverrideContainer(_lobbyContainer.Container);

            var goToMatchController = _lobbyContainer.Container.Resolve<GoToMatchController>();
            // A go-to-match request from GoToMatchController switches the lobby FSM into
            // LobbyMatchMakingState. This subscription is dropped in CustomExit.
            _subscribeAggregator.ListenEvent<GameEventArgs>(goToMatchController.GoToMatchMakingRequested,GoToMatchMakingState);
            _lobbyContainer.Container.Resolve<GuiScreensCache>().Init();
            _lobbyContainer.Container.Resolve<LobbyResourcesCache>().Init();
            // Runs after the container and caches are ready, because the screen states are
            // instantiated from the container and the FSM starts immediately.
            InitFsm();
            GcUtils.ForceCleanResources();
            rateUsManager.TryShow();
            _sceneLoader.FinishLoading();
            _soundService.PlayMusic(UIMusicTypes.MainMenu);
        }
        
        private void GoToMatchMakingState()
        {
            Fsm.ToState<LobbyMatchMakingState>();
        }
        
        private void HandleBattleRedirect(object sender, GameEventSimpleArg<string> args)
        {
            // The event value is the battle scene name. It selects the loading screen description,
            // and LoadingState is set up to continue to GameState for that scene with the current
            // game mode.
            var toBattleSceneName = args.Value;
            var description = GuiMap.LoadingScreens.GetForScene(toBattleSceneName);
            _loadingState.Setup<GameState>(toBattleSceneName, description, GameRoomInfo.GameMode);
            ChangeState<LoadingState>();
        }

        protected override void CustomExit()
        {
            // Teardown order: the FSM stops and subscriptions are dropped before the GUI override
            // is cleared and the container is disposed, so no running screen state or handler
            // still uses the container once it is gone.
            base.CustomExit();
            _soundService.StopMusic(UIMusicTypes.MainMenu);
            Fsm.Stop();
            _subscribeAggregator.Unsubscribe();
            _processAggregator.UnInit();
            _guiManager.ClearOverrideContainer();
            _lobbyContainer.Dispose();
            _lobbyContainer = null;
        }

        /// <summary>
        /// Container.Instantiate already injects the state, so it registers with withInjection
        /// false.
        /// </summary>
        private TState Registry<TState>() where TState : BaseState
        {
            var state = _lobbyContainer.Container.Instantiate<TState>();
            return Registry<TState>(state, false);
        }

        /// <summary>
        /// Registers the instance with the lobby FSM first, then injects it only when asked. Used
        /// directly for states built outside the container.
        /// </summary>
        private TState Registry<TState>(TState stateInstance, bool withInjection = true) where TState : BaseState
        {
            Fsm.RegistryState(stateInstance);
            if (withInjection)
            {
                _lobbyContainer.Container.Inject(stateInstance);
            }

            return stateInstance;
        }
    }
}
