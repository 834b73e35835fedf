/*
 * Moves the application into a target state after that state's scene has loaded, driving a scene
 * loader from a coroutine. Setup stores the target state type, scene name, loading view and
 * optional game mode, and must be called before entering. On entry the loading description
 * combines the previous state's unload steps with the target's pre- and post-activation steps. On
 * success control passes to the target, which is remembered as the state to unload next time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Talvitec.Analytics.Client;
using Talvitec.Jas.Client.Core.Aggregators;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.SceneManagement.Flow;
using Services.ResourcesStorageService;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Shared.Exceptions;
using Talvitec.Jas.Shared.ResourceSystem;
using Talvitec.Meta.Engine.Core.Commons;
using Zenject;

namespace Talvitec.Jas.Client.SceneManagement
{
  public class LoadingState : BaseApplicationState, ILoadingState
  {
    private readonly IProcessAggregator _processAggregator;
    private readonly ISceneLoader _sceneLoader;

    private Type _nextState;
    private string _sceneName;
    private ViewDescription _loadingViewName;
    private Maybe<GameMode> _gameMode;
    private readonly Dictionary<Type, BaseApplicationState> _statesMap;
    private BaseApplicationState _prevState;
    
    public LoadingState(ApplicationBlackboard blackboard, 
      Dictionary<Type, BaseApplicationState> stateMap,
      IAnalyticsClient analyticsClient) : base(blackboard, analyticsClient)
    {
      _processAggregator = blackboard.Main.ProcessAggregatorsFactory.Create();
      _sceneLoader = blackboard.Main.SceneLoader;
      _statesMap = stateMap;
    }
    
    protected override void CustomEnter()
    {
      base.CustomEnter();
      _processAggregator.RegisterIEnumerateProcessor(LoadingProcess());
    }

    private IEnumerator LoadingProcess()
    {
      var sceneLoading = new SceneLoadingDescription(_loadingViewName, _sceneName, _gameMode, 
        GetStepsBeforeLoadingTargetScene(), GetStepsAfterLoadingTargetScene());
      ILoadingOperation sceneLoadingOperation = _sceneLoader.StartLoad(sceneLoading);

      while (sceneLoadingOperation.Status == LoadingStatus.Loading)
      {
        yield return null;
      }

      // A failed load throws instead of changing state. Any status other than Loading, Failed or
      // Success reaches the NotImplementedException below.
      if (sceneLoadingOperation.Status == LoadingStatus.Failed)
      {
        throw new JasException($"Failed load: {_sceneName}. Transition to state: {_nextState}");
      }

      if (sceneLoadingOperation.Status == LoadingStatus.Success)
      {
        // Recorded before the change so that the next run of this state can ask it for unload
        // steps.
        _prevState = _statesMap[_nextState];
        ChangeState(_nextState);
        yield break;
      }

      throw new NotImplementedException($"{this}. can't support type: {sceneLoadingOperation.Status}");
    }
    
    protected override void CustomExit()
    {
      base.CustomExit();
      _processAggregator.UnInit();
    }

    private IList<ILoadingStep> GetStepsBeforeLoadingTargetScene()
    {
      var steps = new List<ILoadingStep>();
      // On the first load _prevState is null, so only the target's steps are added. For example,
      // leaving a state with two unload steps for a target with one pre-activation step gives
      // three steps, with the unload steps first.
      if (_prevState is IRequiredLoading requiredUnLoad)
      {
        steps.AddRange(requiredUnLoad.GetUnloadSteps());
      }
      if (_statesMap[_nextState] is IRequiredLoading requiredLoad)
      {
        steps.AddRange(requiredLoad.GetStepsBeforeSceneActivation());
      }
      return steps;
    }
    
    private IList<ILoadingStep> GetStepsAfterLoadingTargetScene()
    {
      var steps = new List<ILoadingStep>();
      if (_statesMap[_nextState] is IRequiredLoading  requiredLoad)
      {
        steps.AddRange(requiredLoad.GetStepsAfterSceneActivation());
      }
      return steps;
    }

    public void Setup<T>(string sceneName, ViewDescription viewName) where T : IState
    {
      _loadingViewName = viewName;
      _sceneName = sceneName;
      _nextState = typeof(T);
      // Reset so that a mode from an earlier Setup does not carry over into a load that passes
      // none.
      _gameMode = default;
    }
    
    public void Setup<T>(string sceneName, ViewDescription viewName, GameMode mode) where T : IState
    {
      Setup<T>(sceneName, viewName);
      _gameMode = Maybe.Some(mode);
    }
  }
}
