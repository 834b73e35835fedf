/*
 * Loads Addressables assets either by blocking (GetAsset, GetAssets) or in the background
 * (LoadAsset, DownloadOnDisk, Initialize). Every asset request gets an id from the IdGenerator,
 * and that id keys the Addressables handle to be released later. Background work is kept as
 * loading processes. A coroutine, registered with the process aggregator in the constructor,
 * advances those processes on each aggregator step and drops the finished ones. Each process in
 * turn completes the LoadingOperation or request handle the caller holds. Loaded GameObjects have
 * their IResourceInitializer children called before the value is handed out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Talvitec.Jas.Client.Core.Aggregators;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using LoadingStatus = Talvitec.Jas.Shared.ResourceSystem.LoadingStatus;

namespace Services.ResourcesStorageService
{
    public class ResourceSystem : IResourceSystem
    {
        private readonly IdGenerator _idGenerator;
        private readonly IProcessAggregator _processAggregator;
        /// <summary>
        /// Request id to caller handle plus the Addressables handle to release. ReleaseHolder is
        /// the only place entries are removed.
        /// </summary>
        private readonly Dictionary<int, DataHolder> _holdersMap = new Dictionary<int, DataHolder>();
        private bool _initialized;
        /// <summary>
        /// Pending background work. Execute advances and prunes it, and ReleaseHolder removes asset
        /// loads by id.
        /// </summary>
        private readonly List<BaseLoadingProcess> _loadingProcesses = new List<BaseLoadingProcess>();
        /// <summary>
        /// Set only while an initialization is running, so overlapping Initialize calls share one
        /// operation.
        /// </summary>
        private LoadingOperation _initializeLoadingOperation;

        public ResourceSystem(IProcessAggregatorsFactory processAggregatorsFactory, IdGenerator idGenerator)
        {
            _idGenerator = idGenerator;
            _processAggregator = processAggregatorsFactory.Create();
            // Execute loops forever, so the pump stays registered for as long as the aggregator
            // runs it.
            _processAggregator.RegisterIEnumerateProcessor(Execute());
        }

        public ILoadingOperation DownloadOnDisk(IList<string> assets)
        {
            // An empty list returns an already-succeeded operation without starting a download or
            // adding a process.
            if (assets.Count == 0)
            {
                var loadingOperation = new LoadingOperation();
                loadingOperation.CompleteSuccess();

                return loadingOperation;
            }

            var loadingProcess = new DownloadDependenciesToCacheLoadingProcess(assets);
            var downloadOperation = loadingProcess.LoadingOperation;
            _loadingProcesses.Add(loadingProcess);

            return downloadOperation;
        }

        public ILoadingOperation Initialize()
        {
            // After a successful initialization, every later call gets a fresh, already-succeeded
            // operation. A failed attempt leaves _initialized false and clears the pending
            // operation, so the next call retries.
            if (_initialized)
            {
                var loadingOperation = new LoadingOperation();
                loadingOperation.CompleteSuccess();

                return loadingOperation;
            }

            if (_initializeLoadingOperation != null)
            {
                return _initializeLoadingOperation;
            }

            _initializeLoadingOperation = new LoadingOperation();
            _processAggregator.RegisterIEnumerateProcessor(InnerInitialize());
            return _initializeLoadingOperation;
        }


        public IResourceRequestHandle<T> GetAsset<T>(string assetName) 
        {
            AsyncOperationHandle asyncOperationHandle;
            T value;
            // IsSubclassOf is true for types derived from MonoBehaviour, so those are loaded as a
            // prefab GameObject and the component is taken from it. MonoBehaviour itself goes to
            // the else branch.
            if (typeof(T).IsSubclassOf(typeof(MonoBehaviour)))
            {
                var handle = Addressables.LoadAssetAsync<GameObject>(assetName);
                asyncOperationHandle = handle;
                // Blocks until the load finishes. On failure it throws before any id is issued or
                // anything is recorded in _holdersMap.
                asyncOperationHandle.WaitForCompletion();
                
                if (asyncOperationHandle.Status != AsyncOperationStatus.Succeeded)
                {
                    throw new Exception($"GetAsset Asset name: {assetName}. Loading failed");
                }

                // Initializers run over the whole prefab before GetComponent. The value is null if
                // the prefab has no T component.
                HandleLoadingResource(handle.Result);
                value = handle.Result.GetComponent<T>();
            }
            else
            {
                var handle = Addressables.LoadAssetAsync<T>(assetName);
                asyncOperationHandle = handle;
                asyncOperationHandle.WaitForCompletion();

                if (asyncOperationHandle.Status != AsyncOperationStatus.Succeeded)
                {
                    throw new Exception($"GetAsset Asset name: {assetName}. Loading failed");
                }

                value = handle.Result;
                HandleLoadingResource(value);
            }

            // The id is taken only after a successful load. It keys both the returned handle and
            // the Addressables handle that ReleaseHolder releases.
            var id = _idGenerator.GetId();
            var requestHandle = new ResourceRequestHandle<T>(id, value);
            _holdersMap.Add(id, new DataHolder(requestHandle, asyncOperationHandle));
            return requestHandle;
        }

        public IAsyncResourceRequestHandle<T> LoadAsset<T>(string assetName)
        {
            // Unlike GetAsset, the id is reserved and recorded before the load finishes. A caller
            // can therefore release the request while it is still loading, and ReleaseHolder then
            // also drops the pending process.
            var idResult = _idGenerator.GetId();
            var process = new LoadAssetProcess<T>(assetName, idResult);
            _loadingProcesses.Add(process);
            _holdersMap.Add(idResult, new DataHolder(process.OutRequestOperationHandle, process.OperationHandle));

            return process.OutRequestOperationHandle;
        }

        /// <summary>
        /// The AssetReference path always loads as T directly, without the
        /// GameObject-then-component switch that names use.
        /// </summary>
        public IAsyncResourceRequestHandle<T> LoadAsset<T>(AssetReference reference)
        {
            var idResult = _idGenerator.GetId();
            var process = new LoadAssetProcess<T>(reference, idResult);
            _loadingProcesses.Add(process);
            _holdersMap.Add(idResult, new DataHolder(process.OutRequestOperationHandle, process.OperationHandle));

            return process.OutRequestOperationHandle;
        }

        public IResourcesRequestHandle<T> GetAssets<T>(AssetLabelReference label)
        {
            // Loads every asset carrying the label and blocks until done; null means no per-asset
            // callback.
            var oHandle = Addressables.LoadAssetsAsync<T>(label, null);
            var loadedList = oHandle.WaitForCompletion();

            if (oHandle.Status != AsyncOperationStatus.Succeeded)
            {
                throw new Exception($"{nameof(GetAssets)}. Label: {label}. Loading failed");
            }

            // Each loaded GameObject has its initializers run once before the list is wrapped in a
            // handle.
            foreach (var resource in loadedList)
            {
                HandleLoadingResource(resource);
            }

            var reqId = _idGenerator.GetId();
            var asyncReqHandle = new ResourcesRequestHandle<T>(reqId, loadedList);
            _holdersMap.Add(reqId, new DataHolder(asyncReqHandle, oHandle));
            return asyncReqHandle;
        }

        /// <summary>
        /// Releases the Addressables handle recorded for the holder's id, then removes any pending
        /// load process with the same id so Execute stops advancing it. An unknown or already
        /// released id releases nothing.
        /// </summary>
        public void ReleaseHolder(IResourceHolder holder)
        {
            var idHolder = holder.Id;
            if (_holdersMap.TryGetValue(idHolder, out var dataHolder))
            {
                Addressables.Release(dataHolder.AddressablesHandle);
                _holdersMap.Remove(idHolder);
            }

            // Walking backwards keeps the remaining indices valid after RemoveAt.
            for (var i = _loadingProcesses.Count - 1; i >= 0; i--)
            {
                if (_loadingProcesses[i] is IHeavingId id && id.Id == idHolder)
                {
                    _loadingProcesses.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Only GameObjects are initialized; other asset types pass through unchanged.
        /// </summary>
        private static void HandleLoadingResource<T>(T resource)
        {
            if (resource is GameObject go)
            {
                ResourceInitializerLogic(go);
            }
        }

        /// <summary>
        /// Runs on the aggregator and checks initialization once per step until it is done. Success
        /// sets _initialized before completing the shared operation. The field is cleared at the
        /// end in either case, so a later Initialize either short-circuits or retries.
        /// </summary>
        private IEnumerator InnerInitialize()
        {
            // false keeps the handle alive so its Status can still be read after IsDone; it is
            // released by hand below.
            var initialize = Addressables.InitializeAsync(false);

            while (!initialize.IsDone)
            {
                yield return null;
            }

            if (initialize.Status == AsyncOperationStatus.Failed)
            {
                _initializeLoadingOperation.CompleteFail();
            }

            if (initialize.Status == AsyncOperationStatus.Succeeded)
            {
                _initialized = true;
                _initializeLoadingOperation.CompleteSuccess();
            }

            Addressables.Release(initialize);
            _initializeLoadingOperation = null;
        }

        private static void ResourceInitializerLogic(GameObject loadedGameObject)
        {
            // true includes inactive children, so initializers on disabled objects are called as
            // well.
            var resourceInitializers = loadedGameObject.GetComponentsInChildren<IResourceInitializer>(true);
            foreach (var initializer in resourceInitializers)
            {
                initializer.ResourceLoad();
            }
        }

        private IEnumerator Execute()
        {
            while (true)
            {
                // Each process is advanced once per step and removed as soon as it reports
                // Complete. Going backwards keeps indices valid after RemoveAt.
                for (var i = _loadingProcesses.Count - 1; i >= 0; i--)
                {
                    var loadingProcess = _loadingProcesses[i];
                    loadingProcess.Execute();
                    if (loadingProcess.Complete)
                    {
                        _loadingProcesses.RemoveAt(i);
                    }
                }

                yield return null;
            }
        }

        /// <summary>
        /// Pairs the caller-facing handle with the Addressables handle that ReleaseHolder releases.
        /// </summary>
        private struct DataHolder
        {
            public readonly IResourceHolder Holder;
            public AsyncOperationHandle AddressablesHandle;

            public DataHolder(IResourceHolder holder, AsyncOperationHandle handle)
            {
                Holder = holder;
                AddressablesHandle = handle;
            }
        }

        /// <summary>
        /// Unit of polled work. Execute is called repeatedly until it sets Complete, and
        /// LoadingOperation carries progress and outcome to whoever started it.
        /// </summary>
        private abstract class BaseLoadingProcess
        {
            public LoadingOperation LoadingOperation { get; }
            public bool Complete { get; protected set; }

            protected BaseLoadingProcess()
            {
                LoadingOperation = new LoadingOperation();
            }

            public abstract void Execute();
        }

        /// <summary>
        /// Background single-asset load whose Id equals its request id in _holdersMap, so
        /// ReleaseHolder can find it. Its Addressables handle is not released here but through
        /// ReleaseHolder.
        /// </summary>
        private class LoadAssetProcess<T> : BaseLoadingProcess, IHeavingId
        {
            private readonly AsyncResourceRequestHandle<T> _outRequestOperationHandle;
            private readonly bool _monoBehaviourMode;

            public LoadAssetProcess(string asset, int requestId)
            {
                Id = requestId;
                // Same rule as GetAsset: MonoBehaviour-derived types are loaded as their prefab
                // GameObject.
                _monoBehaviourMode = typeof(T).IsSubclassOf(typeof(MonoBehaviour));
                
                if (_monoBehaviourMode)
                {
                    OperationHandle = Addressables.LoadAssetAsync<GameObject>(asset);
                }
                else
                {
                    OperationHandle = Addressables.LoadAssetAsync<T>(asset);
                }

                _outRequestOperationHandle = new AsyncResourceRequestHandle<T>(requestId);
            }

            public LoadAssetProcess(AssetReference reference, int requestId)
            {
                Id = requestId;
                OperationHandle = reference.LoadAssetAsync<T>();
                _outRequestOperationHandle = new AsyncResourceRequestHandle<T>(requestId);
            }
           
            public IAsyncResourceRequestHandle<T> OutRequestOperationHandle => _outRequestOperationHandle;
            public AsyncOperationHandle OperationHandle { get; }

            public override void Execute()
            {
                if (!OperationHandle.IsDone)
                {
                    // While loading, only the progress value is updated, copied from
                    // PercentComplete each step.
                    LoadingOperation.Progress.Value = OperationHandle.PercentComplete;
                    return;
                }

                if (OperationHandle.Status == AsyncOperationStatus.Succeeded)
                {
                    HandleLoadingResource(OperationHandle.Result);
                    // In MonoBehaviour mode the result is a GameObject and T is taken from it;
                    // otherwise the result is cast straight to T.
                    var loadedValue = _monoBehaviourMode ? ((GameObject) OperationHandle.Result).GetComponent<T>() : (T) OperationHandle.Result;
                    _outRequestOperationHandle.Complete(loadedValue);
                    LoadingOperation.CompleteSuccess();
                }

                if (OperationHandle.Status == AsyncOperationStatus.Failed)
                {
                    _outRequestOperationHandle.Failed();
                    LoadingOperation.CompleteFail();
                }

                // Complete is set once the handle is done, so Execute removes the process on this
                // same step.
                Complete = true;
            }
            
            public int Id { get; }
        }

        /// <summary>
        /// Fetches the dependencies of the given keys into the cache without loading the assets.
        /// Union mode combines all keys' dependencies, and with auto-release off Execute can read
        /// Status before releasing the handle itself.
        /// </summary>
        private class DownloadDependenciesToCacheLoadingProcess : BaseLoadingProcess
        {
            public DownloadDependenciesToCacheLoadingProcess(IList<string> resources)
            {
                OperationHandle = Addressables.DownloadDependenciesAsync(resources, Addressables.MergeMode.Union, false);
            }

            private AsyncOperationHandle OperationHandle { get; }


            public override void Execute()
            {
                if (!OperationHandle.IsDone)
                {
                    LoadingOperation.Progress.Value = OperationHandle.PercentComplete;
                    return;
                }

                if (OperationHandle.Status == AsyncOperationStatus.Succeeded)
                {
                    LoadingOperation.CompleteSuccess();
                }

                if (OperationHandle.Status == AsyncOperationStatus.Failed)
                {
                    LoadingOperation.CompleteFail();
                }

                Addressables.Release(OperationHandle);
                Complete = true;
            }
        }

        /// <summary>
        /// Lets ReleaseHolder find pending processes by request id. Download processes lack it, so
        /// they cannot be removed that way.
        /// </summary>
        private interface IHeavingId
        {
            int Id { get; }
        }
    }
}
