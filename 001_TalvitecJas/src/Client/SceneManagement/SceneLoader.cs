/*
 * Runs a scene load as an ordered list of steps on a coroutine while a loading screen shows
 * weighted progress. StartLoad opens the screen and builds the step list: an empty scene, the
 * caller's pre-steps, the target scene, then the caller's post-steps. It registers each step's
 * weight with the progress calculator and starts LoadProcess, returning a LoadingOperation that
 * finishes later. LoadProcess polls each step once per frame, pushes overall progress to the
 * screen, reports step start, periodic updates and results through ApplicationCallbacks, and ends
 * by completing or failing the shared operation. _loadingOperation doubles as the busy flag, and
 * after success the screen stays open until FinishLoading.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using Talvitec.Jas.Client.Core.CoroutineSystem;
using Talvitec.Jas.Client.Core.GUI;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.SceneManagement.Flow;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Client.UI.LoadingScreen;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Shared.Exceptions;
using Talvitec.Jas.Shared.ResourceSystem;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine.SceneManagement;
using Services.ResourcesStorageService;
using Object = System.Object;

namespace Talvitec.Jas.Client.SceneManagement
{
    public class SceneLoader : ISceneLoader
    {
        private readonly ICoroutineManager _coroutineManager;
        private readonly IGuiManager _guiManager;

        private SceneLoadingDescription _loadingDescription;
        /// <summary>
        /// Set by StartLoad and cleared by LoadProcess when every step succeeds or a step fails;
        /// while it is non-null StartLoad throws.
        /// </summary>
        private LoadingOperation _loadingOperation;
        /// <summary>
        /// Created per load by CreateLoadingScreen and written to on every polled frame of
        /// LoadProcess; FinishLoading closes it and sets it back to null.
        /// </summary>
        private GuiControllerLoadingScreen _loadingScreen;
        /// <summary>
        /// Takes the step weights in list order from SetWeightSteps and is then asked for overall
        /// progress by step index plus that step's own progress.
        /// </summary>
        private readonly ProgressLoadingCalculator _progressLoadingCalculator;
        /// <summary>
        /// Created once by the factory and handed to both LoadSceneStep instances of every load
        /// this loader runs.
        /// </summary>
        private readonly Core.Aggregators.IProcessAggregator _processAggregator;

        public SceneLoader(IGuiManager guiManager, ICoroutineManager coroutineManager,
            Core.Aggregators.IProcessAggregatorsFactory processAggregatorsFactory)
        {
            _guiManager = guiManager;
            _coroutineManager = coroutineManager;
            _progressLoadingCalculator = new ProgressLoadingCalculator();
            _processAggregator = processAggregatorsFactory.Create();
        }

        /// <summary>
        /// Throws if a load is still running. _loadingOperation is cleared once every step
        /// succeeds or a step fails, so a second call before that point is rejected.
        /// </summary>
        public ILoadingOperation StartLoad(SceneLoadingDescription loadingDescription)
        {
            if (_loadingOperation != null)
            {
                throw new JasException($"{this}. loading in process.");
            }

            _loadingDescription = loadingDescription;
            // The screen must exist before the coroutine starts, because LoadProcess calls
            // _loadingScreen.SetProgress from the first frame.
            CreateLoadingScreen();

            List<ILoadingStep> loadingSteps = CreateLoadingSteps(_loadingDescription);
            // Weights have to be registered in the same order as the step list, since the
            // calculator is queried later by step index.
            SetWeightSteps(loadingSteps);
            _loadingOperation = new LoadingOperation();
            // StartLoad returns at once; the steps run over later frames inside LoadProcess.
            _coroutineManager.StartCoroutine(LoadProcess(loadingSteps), null);
            return _loadingOperation;
        }

        /// <summary>
        /// Closing the screen is kept apart from a successful finish, so the caller decides when
        /// the screen goes away; a failed load closes it itself. A second call does nothing.
        /// </summary>
        public void FinishLoading()
        {
            if (_loadingScreen != null)
            {
                _loadingScreen.Close();
                _loadingScreen = null;
            }
        }

        /// <summary>
        /// Copies each step's Weight in list order, so index i of the weight list belongs to step
        /// i.
        /// </summary>
        private void SetWeightSteps(List<ILoadingStep> steps)
        {
            List<float> weights = new List<float>();

            foreach (ILoadingStep loadingStep in steps)
            {
                weights.Add(loadingStep.Weight);
            }

            _progressLoadingCalculator.SetWeightSteps(weights);
        }

        private List<ILoadingStep> CreateLoadingSteps(SceneLoadingDescription loadingDescription)
        {
            List<ILoadingStep> steps = new List<ILoadingStep>();
            // LoadSceneMode.Single replaces every loaded scene, so starting with the empty scene
            // unloads the current one before any caller step runs; its weight is 20.
            steps.Add(new LoadSceneStep(_processAggregator, "EmptyScene", 20f, LoadSceneMode.Single));
            if (loadingDescription.StepsBeforeLoadingTargetScene != null)
            {
                steps.AddRange(loadingDescription.StepsBeforeLoadingTargetScene);
            }

            // Reads the scene name from the field, which StartLoad sets to the same description
            // before calling this. With no extra steps the weights are 20 for the empty scene and
            // 100 for the target.
            steps.Add(new LoadSceneStep(_processAggregator, _loadingDescription.SceneName, 100f, LoadSceneMode.Single));
            if (loadingDescription.StepsAfterLoadingTargetScene != null)
            {
                steps.AddRange(loadingDescription.StepsAfterLoadingTargetScene);
            }

            return steps;
        }

        private IEnumerator LoadProcess(List<ILoadingStep> loadingSteps)
        {
            int stepIndex = 0;
            while (stepIndex < loadingSteps.Count)
            {
                // loadingTime measures the whole step for the reports; loadingTimeLongTime is
                // reset after each report, so a 12-second step sends in-progress updates at about
                // 5 and 10 seconds, both with the time since the step began.
                Stopwatch loadingTime = Stopwatch.StartNew();
                Stopwatch loadingTimeLongTime = Stopwatch.StartNew();
                
                ILoadingStep step = loadingSteps[stepIndex];

                var stepName = step.GetType().Name;
                
                ApplicationCallbacks.RaiseLoadProcessStepStarted(stepName);

                // Starts the step; its status is then polled once per frame until it stops being
                // Loading.
                ILoadingOperation stepLoadingOperation = step.Loading();
                while (stepLoadingOperation.Status == LoadingStatus.Loading)
                {
                    // Progress.Value is the step's own progress, which the calculator turns into
                    // overall progress for the screen.
                    var totalProgress = _progressLoadingCalculator.GetTotalProgress(stepIndex, stepLoadingOperation.Progress.Value);
                    _loadingScreen.SetProgress(totalProgress);

                    if (loadingTimeLongTime.Elapsed >= TimeSpan.FromSeconds(5))
                    {
                        ApplicationCallbacks.RaiseLoadProcessStepUpdate(stepName, loadingTime.Elapsed, StepInProgress);
                        loadingTimeLongTime.Reset();
                    }
                    
                    // Waits one frame before checking the step again.
                    yield return null;
                }

                if (stepLoadingOperation.Status == LoadingStatus.Failed)
                {
                    ApplicationCallbacks.RaiseLoadProcessStepUpdate(stepName, loadingTime.Elapsed, StepFinishedFail);
                    // The operation is failed and cleared, and the screen closed, before the
                    // throw, because the throw ends the coroutine; once the field is null a new
                    // StartLoad can run.
                    _loadingOperation.CompleteFail();
                    _loadingOperation = null;
                    FinishLoading();
                    throw new JasException(
                        $"{this}. " +
                        $"Failed loading scene: {_loadingDescription.SceneName}. " +
                        $"Failed step index: {stepIndex}. Step: {step}");
                }
                else if (stepLoadingOperation.Status == LoadingStatus.Success)
                {
                    // Sets progress to the end of this step, so the screen reaches it even when
                    // the last polled value was lower or the step finished without entering the
                    // loop.
                    var stepProgress = _progressLoadingCalculator.GetTotalProgress(stepIndex, 1f);
                    _loadingScreen.SetProgress(stepProgress);
                    ApplicationCallbacks.RaiseLoadProcessStepUpdate(stepName, loadingTime.Elapsed, StepFinishedSuccess);
                }
                else
                {
                    // Any status other than Loading, Failed or Success stops the load here.
                    throw new NotImplementedException($"{this}. Not support state: {stepLoadingOperation.Status}");
                }

                stepIndex++;
            }

            // Reached only after every step succeeded; the loading screen stays open until
            // FinishLoading.
            _loadingOperation.CompleteSuccess();
            _loadingOperation = null;
        }

        private void CreateLoadingScreen()
        {
            ViewDescription viewName = _loadingDescription.ViewLoadingName;
            _loadingScreen = _guiManager.CreateDialog<GuiControllerLoadingScreen, GuiComponentedView,
                Core.Components.ModelsComponentContainer>(viewName, ShowDialogOptions.DefaultScreenOption,
                "commonUiResourceContext");

            // The game mode is optional; the screen is told about it only when the description
            // holds one.
            if (_loadingDescription.GameMode.TryGet(out GameMode gameMode))
            {
                _loadingScreen.SetGameMode(gameMode);
            }
        }

        /// <summary>
        /// Status labels passed with each step update to ApplicationCallbacks.
        /// </summary>
        const string StepFinishedSuccess = "success";
        const string StepFinishedFail = "fail";
        const string StepInProgress = "loading";
    }

    /// <summary>
    /// Read-only inputs for one StartLoad call; a null step list means no extra steps on that side
    /// of the target scene.
    /// </summary>
    public class SceneLoadingDescription
    {
        public SceneLoadingDescription(ViewDescription viewLoadingName, string sceneName, Maybe<GameMode> gameMode,
            IList<ILoadingStep> stepsBeforeLoadingTargetScene = null,
            IList<ILoadingStep> stepsAfterLoadingTargetScene = null)
        {
            SceneName = sceneName;
            GameMode = gameMode;
            StepsBeforeLoadingTargetScene = stepsBeforeLoadingTargetScene;
            StepsAfterLoadingTargetScene = stepsAfterLoadingTargetScene;
            ViewLoadingName = viewLoadingName;
        }

        public IList<ILoadingStep> StepsBeforeLoadingTargetScene { get; }
        public IList<ILoadingStep> StepsAfterLoadingTargetScene { get; }
        public string SceneName { get; }
        public Maybe<GameMode> GameMode { get; }
        public ViewDescription ViewLoadingName { get; }
    }
}
