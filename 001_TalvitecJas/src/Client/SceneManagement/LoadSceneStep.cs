/*
 * Loads one Unity scene as a weighted loading step, running the work as a coroutine on the
 * supplied process aggregator. Loading returns an operation whose progress follows the scene load.
 * The operation completes only after unused assets are unloaded and a garbage collection runs.
 */
using System;
using System.Collections;
using Talvitec.Jas.Client.Core.Aggregators;
using Services.ResourcesStorageService;
using Talvitec.Jas.Shared.ResourceSystem;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Talvitec.Jas.Client.SceneManagement
{
  public class LoadSceneStep : ILoadingStep
  {
    private readonly IProcessAggregator _processAggregator;
    private readonly string _sceneName;
    private readonly LoadSceneMode _loadSceneMode;
    
    private LoadingOperation _loadingOperation;

    public LoadSceneStep(IProcessAggregator processAggregator, string sceneName, float weight, LoadSceneMode loadMode = LoadSceneMode.Single)
    {
      _loadSceneMode = loadMode;
      _processAggregator = processAggregator;
      _sceneName = sceneName;
      Weight = weight;
    }

    public ILoadingOperation Loading()
    {
      // Only one load can run at a time. The field is cleared on completion, so the step can be
      // started again afterwards.
      if (_loadingOperation != null)
      {
        throw new Exception($"{this}. Already start loading");
      }
      _loadingOperation = new LoadingOperation();
      _processAggregator.RegisterIEnumerateProcessor(LoadingProcess());
      return _loadingOperation;
    }

    private IEnumerator LoadingProcess()
    {
      AsyncOperation sceneLoadingProcess = SceneManager.LoadSceneAsync(_sceneName, _loadSceneMode);
      while (sceneLoadingProcess.isDone == false)
      {
        _loadingOperation.Progress.Value = sceneLoadingProcess.progress;
        yield return null;
      }

      // Success is reported only after this unload finishes, so progress reaches 1 once unused
      // assets have been released.
      var unloadAssetsOperation = Resources.UnloadUnusedAssets();
      while (unloadAssetsOperation.isDone == false)
      {
        yield return null;
      }

      _loadingOperation.Progress.Value = 1;
      GC.Collect();
      _loadingOperation.CompleteSuccess();
      _loadingOperation = null;
    }

    public float Weight { get; }
  }
}
