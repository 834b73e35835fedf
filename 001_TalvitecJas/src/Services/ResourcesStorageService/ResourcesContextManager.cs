/*
 * Moves named resource contexts through three stages: registered, downloading and downloaded.
 * DownloadContext advances a registered context. It answers at once if the context is already
 * downloaded, or reuses an in-flight download for the same name. Asset requests are delegated to a
 * context only once it is downloaded. An asynchronous download reports back through its OnComplete
 * event, which files the context as downloaded and settles the operation callers hold. Releasing a
 * context removes it from the downloaded stage only, so it can be downloaded again.
 */
using System;
using System.Collections.Generic;
using global::Services.ResourcesStorageService;
using Talvitec.Jas.Shared.ResourceSystem;
using UnityEngine.AddressableAssets;

namespace Services.ResourcesStorageService
{
    public class ResourcesContextManager : IResourceContextManager
    {
        /// <summary>
        /// Contexts ready to serve asset requests, keyed by context id.
        /// </summary>
        private readonly Dictionary<string, IResourcesContext> _downloadedContexts = new Dictionary<string, IResourcesContext>();
        /// <summary>
        /// Downloads still running, keyed by context name, so repeated requests share one
        /// operation.
        /// </summary>
        private readonly Dictionary<string, ContextDownloadProcess> _downloadingProcesses = new Dictionary<string, ContextDownloadProcess>();
        /// <summary>
        /// Every known context, keyed by its Id; DownloadContext resolves names here.
        /// </summary>
        private readonly Dictionary<string, IResourcesContext> _registeredResourcesContexts = new Dictionary<string, IResourcesContext>();
        
        public void RegisterContext(IResourcesContext context)
        {
            // Add throws on a duplicate Id, so each context can be registered only once.
            _registeredResourcesContexts.Add(context.Id, context);
        }

        public ILoadingOperation DownloadContext(string contextName)
        {
            // When the context is already downloaded, a new already-succeeded operation is
            // returned.
            if (_downloadedContexts.ContainsKey(contextName))
            {
                var loadingOperation = new LoadingOperation();
                loadingOperation.CompleteSuccess();

                return loadingOperation;
            }

            if (_downloadingProcesses.TryGetValue(contextName, out var downloadProcess))
            {
                return downloadProcess.OutLoadingOperation;
            }

            // The indexer throws KeyNotFoundException for a name that was never registered.
            // Because names are registration keys, contextName equals context.Id from here on.
            var context = _registeredResourcesContexts[contextName];
            var outLoadingOperation = new LoadingOperation();
            downloadProcess = new ContextDownloadProcess(context, outLoadingOperation);
            // Start may finish at once, so its status decides whether to wait for OnComplete or
            // settle the outer operation now.
            var innerLoadingOperation = downloadProcess.Start();

            // Only a download that is still running is tracked and subscribed; the handler later
            // removes it by context Id, which is this same key.
            if (innerLoadingOperation.Status == LoadingStatus.Loading)
            {
                _downloadingProcesses.Add(contextName, downloadProcess);
                downloadProcess.OnComplete += HandleCompleteLoadingContext;
            }
            else
            {
                switch (innerLoadingOperation.Status)
                {
                    case LoadingStatus.Failed:
                        outLoadingOperation.CompleteFail();
                        break;
                    case LoadingStatus.Success:
                        outLoadingOperation.CompleteSuccess();
                        _downloadedContexts.Add(contextName, context);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(
                            $"{this}.{nameof(DownloadContext)}. can't handle: {innerLoadingOperation.Status} state");
                }
            }

            return outLoadingOperation;
        }

        public IResourceRequestHandle<T> GetAsset<T>(string assetName, string contextName)
        {
            // Requests for a context that is only registered or still downloading throw instead of
            // waiting.
            if (_downloadedContexts.TryGetValue(contextName, out var context))
            {
                return context.GetAsset<T>(assetName);
            }

            throw new Exception($"{this}.{nameof(GetAsset)} Context: {contextName} not loaded");
        }

        public IResourcesRequestHandle<T> GetAssets<T>(AssetLabelReference label, string contextName)
        {
            if (_downloadedContexts.TryGetValue(contextName, out var context))
            {
                return context.GetAssets<T>(label);
            }
            
            throw new Exception($"{this}.{nameof(GetAssets)} Context: {contextName} not loaded");
        }

        public IAsyncResourceRequestHandle<T> LoadAsset<T>(string assetName, string contextName)
        {
            if (_downloadedContexts.TryGetValue(contextName, out var context))
            {
                return context.LoadAsset<T>(assetName);
            }
            
            throw new Exception($"{this}.{nameof(GetAsset)} Context: {contextName} not loaded");
        }

        public IAsyncResourceRequestHandle<T> LoadAsset<T>(AssetReference reference, string contextName)
        {
            if (_downloadedContexts.TryGetValue(contextName, out var context))
            {
                return context.LoadAsset<T>(reference);
            }
            
            throw new Exception($"{this}.{nameof(GetAsset)} Context: {contextName} not loaded");
        }

        /// <summary>
        /// The holder is passed to every downloaded context, because the manager does not record
        /// which context issued it.
        /// </summary>
        public void ReleaseAssetHolder(IResourceHolder holder)
        {
            foreach (var keyValue in _downloadedContexts)
            {
                keyValue.Value.ReleaseAssetHolder(holder);
            }
        }

        /// <summary>
        /// Unknown or still-downloading ids are ignored. The context stays registered for a later
        /// download.
        /// </summary>
        public void ReleaseContext(string id)
        {
            if (_downloadedContexts.TryGetValue(id, out var context))
            {
                context.Release();
                _downloadedContexts.Remove(id);
            }
        }

        /// <summary>
        /// True only from a successful download until ReleaseContext.
        /// </summary>
        public bool ContextIsDownload(string contextId)
        {
            return _downloadedContexts.ContainsKey(contextId);
        }

        /// <summary>
        /// Unsubscribes and drops the in-flight entry first, then settles the outer operation from
        /// the inner status. A failed context is not added, so the next DownloadContext starts
        /// over.
        /// </summary>
        private void HandleCompleteLoadingContext(ContextDownloadProcess loadingContextDownloadProcess)
        {
            loadingContextDownloadProcess.OnComplete -= HandleCompleteLoadingContext;
            _downloadingProcesses.Remove(loadingContextDownloadProcess.ResourcesContext.Id);
            switch (loadingContextDownloadProcess.InnerLoadingOperation.Status)
            {
                case LoadingStatus.Failed:
                    loadingContextDownloadProcess.OutLoadingOperation.CompleteFail();
                    break;
                case LoadingStatus.Success:
                    _downloadedContexts.Add(loadingContextDownloadProcess.ResourcesContext.Id, loadingContextDownloadProcess.ResourcesContext);
                    loadingContextDownloadProcess.OutLoadingOperation.CompleteSuccess();
                    break;
                default: 
                    throw new ArgumentOutOfRangeException(
                        $"{this}.{nameof(HandleCompleteLoadingContext)}. can't handle: {loadingContextDownloadProcess.InnerLoadingOperation.Status} state");
            }
        }
    }
}
