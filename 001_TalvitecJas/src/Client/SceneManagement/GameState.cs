/*
 * Application state for a running battle. As a loading target it supplies steps to run before
 * scene activation (battle quality params, the Battle window pack and the battleResourcesContext
 * download), after activation (scene-dependent quality params) and on unload (release of the same
 * context). On enter it builds a GameContainer, then checks its finish service every frame and
 * leaves either for matchmaking or, through the loading state, for the lobby. On exit it disposes
 * what enter created.
 */
using System.Collections;
using System.Collections.Generic;
using Talvitec.Analytics.Client;
using Talvitec.Jas.Client.Core.Aggregators;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.UI;
using Talvitec.Jas.Client.Settings;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;
using UnityEngine;
using Zenject;

namespace Talvitec.Jas.Client.SceneManagement
{
    public class GameState : BaseApplicationState, IRequiredLoading
    {
        [Inject] private readonly IGuiManager _guiManager = default!;

        private readonly IProcessAggregator _processAggregator;
        private readonly ISceneLoader _sceneLoader;
        private readonly SubscribeAggregator _subscribeAggregator = new SubscribeAggregator();

        private IFinishGameService _finishGameService = default!;
        private GameContainer? _gameContainer;
        private readonly LoadingState _loadingState;
        private readonly BaseMatchMakingState _matchMakingState;

        public GameState(ApplicationBlackboard blackboard, BaseMatchMakingState battleMatchMakingState, LoadingState loadingState, IAnalyticsClient analyticsClient) : base(blackboard, analyticsClient)
        {
            _matchMakingState = battleMatchMakingState;
            _loadingState = loadingState;
            _processAggregator = blackboard.Main.ProcessAggregatorsFactory.Create();
            _sceneLoader = blackboard.Main.SceneLoader;
        }

        //---
        
        protected override void CustomEnter()
        {
            base.CustomEnter();
            // Scenarios are spawned before Initialize so GetPlayerId can find them. Injection must
            // also come before Initialize, because Initialize reads injected fields such as the
            // player manager.
            _gameContainer = new GameContainer(Blackboard.Main, new InputEventsComposition(), AnalyticsClient, LoadGameScenarios());
            Blackboard.Main.Di.Inject(_gameContainer);

            // From here on, GUI controllers resolve from the battle container until CustomExit
            // clears the override.
            _guiManager.SetOverrideContainer(_gameContainer.Container);
            _gameContainer.Initialize();

            // Read only after Initialize, because Initialize is what assigns it.
            _finishGameService = _gameContainer.FinishGameService;
            _sceneLoader.FinishLoading();

            _processAggregator.RegisterIEnumerateProcessor(Execute());
        }

        /// <summary>
        /// When the room has no scenarios prefab, spawns nothing and returns false. Otherwise a
        /// copy is placed under a new root object and activated, and true puts the container into
        /// scenario mode.
        /// </summary>
        private static bool LoadGameScenarios()
        {
            if (GameRoomInfo.Scenarios == null)
            {
                return false;
            }

            GameObject container = new("====== SCENARIOS ======");
            var scenarios = UnityEngine.Object.Instantiate(GameRoomInfo.Scenarios, container.transform);
            scenarios.gameObject.SetActive(true);

            return true;
        }

        /// <summary>
        /// Checks once per frame until a finish request exists. A request for one more game goes
        /// straight back to matchmaking; any other request ends in the loading state, set to open
        /// LobbyScene behind the initialization loading screen.
        /// </summary>
        private IEnumerator Execute()
        {
            while (!_finishGameService.ExistRequest)
            {
                yield return null;
            }

            if (_finishGameService.OneMoreGameRequested) ChangeState<BattleMatchMakingState>();
            else
            {
                _loadingState.Setup<LobbyState>("LobbyScene", GuiMap.LoadingScreens.InitializationLoadingScreen);
                ChangeState<LoadingState>();
            }
        }

        //---

        protected override void CustomExit()
        {
            base.CustomExit();

            // Tear-down reverses CustomEnter. The GUI override is removed first so no controller
            // is built from the container about to be disposed, and the aggregator that drives
            // Execute is uninitialised before the container is disposed.
            _guiManager.ClearOverrideContainer();
            _subscribeAggregator.Unsubscribe();
            _processAggregator.UnInit();
            _gameContainer!.Dispose();
            _gameContainer = null;
            _finishGameService = null!;
        }

        protected override void PostCustomExit()
        {
            base.PostCustomExit();
            SessionManager.Instance.StartNextFunnel();
        }

        //---

        public IList<ILoadingStep> GetStepsBeforeSceneActivation()
        {
            var steps = new List<ILoadingStep>();
            RegisterSetSceneAgnosticQualityParams(steps);
            RegisterLoadBattleHudStep(steps);
            RegisterPrepareAssetsLoadingStep(steps);
            return steps;
        }

        public IList<ILoadingStep> GetStepsAfterSceneActivation()
        {
            var steps = new List<ILoadingStep>();
            RegisterSetSceneDependentQualityParams(steps);
            return steps;
        }


        private void RegisterSetSceneAgnosticQualityParams(List<ILoadingStep> steps)
        {
            var step = new IEnumeratorLoadingStep(_processAggregator, SetSceneAgnosticQualityParams(), 10);
            steps.Add(step);
        }

        private void RegisterSetSceneDependentQualityParams(List<ILoadingStep> steps)
        {
            var step = new IEnumeratorLoadingStep(_processAggregator, SetSceneDependentQualityParams(), 10);
            steps.Add(step);
        }

        private static IEnumerator SetSceneAgnosticQualityParams()
        {
            GameQualityManager.SetLocation(GameQualityLocation.Battle);
            GameQualityManager.ApplySceneAgnosticParams();
            yield return null;
        }

        private static IEnumerator SetSceneDependentQualityParams()
        {
            // The first yield lets one frame pass after activation before the scene-dependent
            // params are applied.
            yield return null!;
            GameQualityManager.ApplySceneDependentParams();
            yield return null!;
        }

        private void RegisterLoadBattleHudStep(List<ILoadingStep> steps)
        {
            var goTo = WindowManager.LoadWindowsPackWithDelay("Battle", false);

            var step = new IEnumeratorLoadingStep(_processAggregator, goTo, 10);
            steps.Add(step);
        }

        private void RegisterPrepareAssetsLoadingStep(List<ILoadingStep> steps)
        {
            // Weight 200, against 10 for each of the other steps that run before activation.
            var step = new DownloadResourcesContextsLoading(Blackboard.Main.ResourceContextSystem, _processAggregator, GetRequiredResourcesContexts(), 200f);
            steps.Add(step);
        }

        /// <summary>
        /// The same single context is downloaded before activation and released on unload. It is
        /// also the context the battle view service and battle screens load from.
        /// </summary>
        private List<string> GetRequiredResourcesContexts() => new List<string> { "battleResourcesContext" };

        public IList<ILoadingStep> GetUnloadSteps()
        {
            var steps = new List<ILoadingStep>();
            var releaseResourcesLoadingStep =
                new ReleaseAssetsLoadingStep(Blackboard.Main.ResourceContextSystem, _processAggregator, GetRequiredResourcesContexts(), 50f);
            steps.Add(releaseResourcesLoadingStep);
            return steps;
        }
    }
}
