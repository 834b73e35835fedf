/*
 * Downloads a fixed list of resource contexts as one loading step. Loading creates the operation
 * it returns to the caller and registers LoadingProcess with the process aggregator, which
 * advances it. The coroutine starts every download at once. It then checks them once per frame
 * until none is still loading, and finishes the shared operation with success or failure. Progress
 * is set to 0 at the start and to 1 only on success.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Talvitec.Jas.Client.Core.Aggregators;
using Services.ResourcesStorageService;
using Talvitec.Jas.Shared.ResourceSystem;

namespace Talvitec.Jas.Client.SceneManagement
{
    public class DownloadResourcesContextsLoading : ILoadingStep
    {
        private readonly IList<string> _contexts;
        private readonly IProcessAggregator _processAggregator;
        private readonly IResourceContextManager _resourceContextManager;

        /// <summary>
        /// Non-null only while a load runs. LoadingProcess expects Loading to have set it, and
        /// clears it on both success and failure.
        /// </summary>
        private LoadingOperation? _loadingOperation;

        public DownloadResourcesContextsLoading(IResourceContextManager resourceContextManager, IProcessAggregator processAggregator, IList<string> contexts,
            float weight)
        {
            _processAggregator = processAggregator;
            _contexts = contexts;
            _resourceContextManager = resourceContextManager;
            Weight = weight;
        }

        //---

        public ILoadingOperation Loading()
        {
            // Only one load may run at a time. The field is cleared when the load ends, so a later
            // call can load again.
            if (_loadingOperation != null)
            {
                throw new Exception($"{this}. Already start loading");
            }

            _loadingOperation = new LoadingOperation();
            _processAggregator.RegisterIEnumerateProcessor(LoadingProcess());
            return _loadingOperation;
        }

        public float Weight { get; }

        //---

        private IEnumerator LoadingProcess()
        {
            _loadingOperation!.Progress.Value = 0.0f;

            var loadingOperations = new List<KeyValuePair<string, ILoadingOperation>>();
            foreach (var context in _contexts)
            {
                loadingOperations.Add(new KeyValuePair<string, ILoadingOperation>(context, _resourceContextManager.DownloadContext(context)));
            }

            // The scan stops at the first operation still loading, so a failure later in the list
            // is seen only once the ones before it are done. With [A loading, B failed] it waits
            // another frame; with [A loaded, B failed] it fails and names B.
            var loadingProcess = true;
            while (loadingProcess)
            {
                loadingProcess = false;
                foreach (var loadingOperation in loadingOperations)
                {
                    if (loadingOperation.Value.Status == LoadingStatus.Loading)
                    {
                        loadingProcess = true;
                        break;
                    }

                    if (loadingOperation.Value.Status == LoadingStatus.Failed)
                    {
                        // The caller's operation is marked failed and the field cleared before the
                        // throw, so Loading can be called again afterwards.
                        _loadingOperation!.CompleteFail();
                        _loadingOperation = null;
                        throw new Exception($"{this}. Failed load context: {loadingOperation.Key}");
                    }
                }

                yield return null;
            }

            _loadingOperation!.Progress.Value = 1.0f;
            _loadingOperation.CompleteSuccess();
            _loadingOperation = null;
        }
    }
}
