/*
 * Loading step that releases the given resource contexts, waits for Unity to unload unused assets,
 * forces a garbage collection, then sets progress to 1 and reports success. A second Loading call
 * while a run is pending throws. The operation is cleared at the end, so the step can be run
 * again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Talvitec.Jas.Client.Core.Aggregators;
using Services.ResourcesStorageService;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Talvitec.Jas.Client.SceneManagement
{
    public class ReleaseAssetsLoadingStep : ILoadingStep
    {
        private readonly IList<string> _contexts;
        private readonly IProcessAggregator _processAggregator;
        private readonly IResourceContextManager _resourceContextManager;

        private LoadingOperation _loadingOperation;

        public ReleaseAssetsLoadingStep(
            IResourceContextManager resourceContextManager,
            IProcessAggregator processAggregator,
            IList<string> contexts,
            float weight)
        {
            _processAggregator = processAggregator;
            _contexts = contexts;
            _resourceContextManager = resourceContextManager;
            Weight = weight;
        }

        public ILoadingOperation Loading()
        {
            // A non-null operation means a release is still in progress.
            if (_loadingOperation != null)
            {
                throw new Exception($"{this}. Already start release assets");
            }

            _loadingOperation = new LoadingOperation();
            _processAggregator.RegisterIEnumerateProcessor(LoadingProcess());
            return _loadingOperation;
        }

        public float Weight { get; }

        private IEnumerator LoadingProcess()
        {
            foreach (string context in _contexts)
            {
                _resourceContextManager.ReleaseContext(context);
            }

            // The unload operation is polled once per frame until it is done.
            var unloadAssetsOperation = Resources.UnloadUnusedAssets();
            while (!unloadAssetsOperation.isDone)
            {
                yield return null;
            }

            // Progress goes straight from its initial value to 1 at the end; no intermediate
            // values are reported.
            _loadingOperation.Progress.Value = 1f;

            GC.Collect();

            _loadingOperation.CompleteSuccess();
            // Clearing the operation lets a later Loading call start a new run.
            _loadingOperation = null;
        }
    }
}
