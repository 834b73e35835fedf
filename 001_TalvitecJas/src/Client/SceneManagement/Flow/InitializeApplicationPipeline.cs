/*
 * Drives start-up through an ordered list of states on an FSM. Setup registers each state with the
 * FSM and appends its type to _pipeline. Start resets the index and enters the first state, and
 * each later GoToNextState call closes the current step and enters the next one. Once the list is
 * exhausted, the FSM moves to the finished state given to the constructor. A Stopwatch times each
 * step for the log and for "loading_step" analytics events, which are sent only once an
 * IAnalyticsClient is bound in the container.
 */
using Talvitec.Analytics.Client;
using Talvitec.Jas.Client.Logging;
using Talvitec.Jas.Client.SceneManagement.Flow.Initialization;
using Talvitec.Jas.Shared.Logging;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Talvitec.Jas.Client.Applications.Managers.PlayerSettings;
using Zenject;

namespace Talvitec.Jas.Client.SceneManagement.Flow
{
    public class InitializeApplicationPipeline : IInitializeApplicationPipeline
    {
        [Inject]
        private readonly IManagerPlayerSettings _managerPlayerSettings;

        private readonly IFsm _fsm;
        private readonly ApplicationContainer _container;
        private readonly DiContainer _di;
        private readonly Type _pipelineFinishedState;
        /// <summary>
        /// State types in run order; _currentState indexes into this list, and -1 means no state
        /// has been entered yet.
        /// </summary>
        private readonly List<Type> _pipeline = new List<Type>();
        private readonly Stopwatch _timeInState = new Stopwatch();
        private int _currentState = -1;
        /// <summary>
        /// Resolved lazily by TrackStep the first time a binding exists, then cached.
        /// </summary>
        private IAnalyticsClient _analyticsClient;
        private const bool EnterToState = true;
        private const bool ExitFromState = false;

        public InitializeApplicationPipeline(IFsm fsm, ApplicationContainer container, Type pipelineFinishedState)
        {
            _fsm = fsm;
            _pipelineFinishedState = pipelineFinishedState;
            _di = container.Di;
            _container = container;
        }

        public void Start()
        {
            // With -1, the first GoToNextState logs no completed step and enters index 0. Setup
            // must run first; with an empty list the FSM goes straight to the finished state.
            _currentState = -1;
            GoToNextState();
        }

        public void GoToNextState()
        {
            // The step being left is logged and tracked before the index moves, so the stopwatch
            // still holds its elapsed time.
            if (_currentState >= 0)
            {
                Type prevStateType = _pipeline[_currentState];
                Log.Info($"Initialization step completed (step_name={prevStateType.Name}," +
                          $"elapsed={_timeInState.ElapsedMilliseconds}ms)");
                TrackStepTimeToAnalytics(prevStateType);
            }

            _currentState++;
            // With the 20 states from Setup, finishing index 19 moves the index to 20, which is at
            // least 20, so the FSM switches to the finished state.
            if (_currentState >= _pipeline.Count)
            {
                _fsm.ToState(_pipelineFinishedState);
                return;
            }

            // The stopwatch restarts before the new step is tracked and entered, so its time
            // starts from here.
            ResetTimeInState();
            Type currentStateType = _pipeline[_currentState];
            TrackStartOfNewStep(currentStateType);
            _fsm.ToState(currentStateType);
        }

        public void Setup()
        {
            Register<InitializeResourceSystemState>();
            Register<DownloadUiResources>();
            Register<InitialGdprState>();
            Register<IosAppTrackingTransparencyRequestState>();
            // This state alone is registered as an instance built here from the container and this
            // pipeline rather than created through Di.
            Register<InitializeFacebookState>(new InitializeFacebookState(_container, this));
            Register<InitializeEnvironmentSettingsState>();
            Register<InitializeSingularStep>();
            Register<InitializePushwooshStep>();
            Register<InitializeMetaDataFromAssetsState>();
            Register<CheckClientVersionState>();
            Register<InitializeMetaClientState>();
            Register<InitializerFeaturesManagerState>();
            Register<InitializeContentLocker>();
            Register<InitializeTutorials>();
            Register<AuthorizePlayerState>();
            Register<InitializeNotificationsState>();
            Register<ResolvePreferredGeoRegionsState>();
            Register<SoundInitializationState>();
            Register<InitializeIapPurchasesState>();
            Register<InitializeAttentionMarkerServiceState>();
        }


        /// <summary>
        /// The FSM receives the ready-made instance, and the type records its place in the run
        /// order.
        /// </summary>
        private void Register<T>(T state) where T : InitializeApplicationStateBase
        {
            _fsm.RegistryState(state);
            _pipeline.Add(typeof(T));
        }
        
        private void Register<T>() where T : InitializeApplicationStateBase
        {
            T instance = null;
            // The captured variable makes the factory create the state through Di only on its
            // first call and return the same instance on every later call.
            _fsm.RegistryState(() => instance ??= _di.Instantiate<T>());
            _pipeline.Add(typeof(T));
        }
        
        private void TrackStartOfNewStep(Type stepType)
        {
            // The method group picks the static two-argument overload that matches the tracker
            // delegate.
            TrackStep(stepType, TrackStartOfNewStep);
        }

        private void TrackStepTimeToAnalytics(Type stepType)
        {
            TrackStep(stepType, TrackStepTimeToAnalytics);
        }

        /// <summary>
        /// Once cached, the client is used directly. Before that, the container is checked each
        /// time, and steps tracked while no IAnalyticsClient binding exists send nothing.
        /// </summary>
        private void TrackStep(Type stepType, Action<Type, IAnalyticsClient> tracker)
        {
            if (_analyticsClient != null)
            {
                tracker(stepType, _analyticsClient);
                return;
            }

            if (!_container.Di.HasBinding<IAnalyticsClient>())
            {
                return;
            }

            _analyticsClient = _container.Di.Resolve<IAnalyticsClient>();
            tracker(stepType, _analyticsClient);
        }

        private static void TrackStartOfNewStep(Type stepType, IAnalyticsClient analyticsClient)
        {
            // The enter event is flushed immediately rather than batched.
            analyticsClient.CreateEvent("loading_step")
                .Set("step", stepType.Name)
                .Set("enter", true)
                .Complete();
            analyticsClient.Flush();
        }

        private void TrackStepTimeToAnalytics(Type stepType, IAnalyticsClient analyticsClient)
        {
            // Called from GoToNextState before the index advances and the stopwatch restarts, so
            // elapsed_ms is the duration of the step that just finished.
            analyticsClient.CreateEvent("loading_step")
                .Set("step", stepType.Name)
                .Set("enter", false)
                .Set("elapsed_ms", _timeInState.ElapsedMilliseconds)
                .Complete();
            analyticsClient.Flush();
        }

        private void ResetTimeInState() => _timeInState.Restart();

        private static readonly ILog Log = LogManager.CreateLog<InitializeApplicationPipeline>();
    }
}
