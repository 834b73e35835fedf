/*
 * Routes asset requests for one named resource context through an ordered chain of handlers. A
 * cache handler serves repeated synchronous by-name gets of prefabs, and a loader handler forwards
 * every request to the resource system and tracks the holders it returns. After each by-name get,
 * the loader raises an event that lets the cache decide, from the prefab's behaviour component,
 * whether to keep the asset and under which usage rules. Releases walk the same chain and stop at
 * the first handler that knows the holder id, so a cached asset's underlying holder stays loaded
 * until a periodic coroutine finds its unload time passed. Subclasses supply the context id and
 * the resource names to download to disk.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Talvitec.Jas.Client.Core;
using Talvitec.Jas.Client.Core.Aggregators;
using Talvitec.Jas.Client.Core.CoroutineSystem;
using Talvitec.Jas.Client.Core.ResourceSystem.Components;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.ResourceSystem;
using UnityEngine;
using UnityEngine.AddressableAssets;

namespace Services.ResourcesStorageService {
    public abstract class BaseResourcesContext : IResourcesContext {
        /// <summary>
        /// Seconds waited between passes of Process, which sets how often cached entries are
        /// checked for expiry.
        /// </summary>
        private const float UpdateInterval = 0.3f;

        private readonly ILog                      _logger;
        private readonly List<IResourcesHandler>   _resourcesHandlers;
        private readonly IResourceSystem           _resourceSystem;
        /// <summary>
        /// Download started by DownloadOnDevice that has not yet changed status; null when none is
        /// in flight.
        /// </summary>
        private          ILoadingOperation         _downloadOnDeviceOperation;
        public abstract  string                    Id { get; }
        /// <summary>
        /// Resource names handed to the resource system's DownloadOnDisk; enumerated once per
        /// started download.
        /// </summary>
        protected abstract IEnumerable<string> RequiredResources();

        protected BaseResourcesContext(
            IResourceSystem resourceSystem,
            IProcessAggregatorsFactory processAggregatorsFactory,
            IdGenerator idGenerator) {
            _logger = LogManager.CreateLog(GetType());
            // Real-time clock, so cache expiry is measured in seconds since startup.
            IResourceSystemTimeProvider timeProvider = new RealtimeUnityTimeProvider();

            IProcessAggregator updateAggregator = processAggregatorsFactory.Create();
            // Process() only builds the iterator here; its body, which reads _resourcesHandlers,
            // runs when the aggregator steps it.
            updateAggregator.RegisterIEnumerateProcessor(Process());

            _resourceSystem     = resourceSystem;
            _resourcesHandlers  = new List<IResourcesHandler>();
            var resourcesSystemLoaderHandler = new ResourcesSystemLoaderHandler(_resourceSystem);
           
            // Order matters: the cache is asked first so a hit skips the resource system, and on
            // release it claims the ids it maps before the loader could release the underlying
            // holder. The loader comes last because it accepts every request.
            _resourcesHandlers.Add(new CacheResourcesHandler(this, resourcesSystemLoaderHandler, idGenerator, _logger, timeProvider));
            _resourcesHandlers.Add(resourcesSystemLoaderHandler);
        }

        /// <summary>
        /// Set true when a download started here succeeds and false when it fails; false until a
        /// download finishes.
        /// </summary>
        public bool ReadyForFastLoading { get; private set; }
        

        /// <summary>
        /// Every caller gets the same operation while a download is in flight. Once that operation
        /// changes status, the field is cleared, so the next call starts a fresh DownloadOnDisk
        /// request.
        /// </summary>
        public virtual ILoadingOperation DownloadOnDevice() {
            if (_downloadOnDeviceOperation != null) 
                return _downloadOnDeviceOperation;
            
            // Materialises the subclass enumeration so the log line and the download use the same
            // list.
            var resources = new List<string>(RequiredResources());
            DownloadOnDeviceLog(resources);
            _downloadOnDeviceOperation = _resourceSystem.DownloadOnDisk(resources);
            _downloadOnDeviceOperation.OnStatusChanged += HandleChangeStatusOperationDownloadOnDisk;
            return _downloadOnDeviceOperation;
        }

        /// <summary>
        /// Asks each handler in chain order to drop everything: the cache empties its maps, then
        /// the loader releases every holder it still tracks to the resource system.
        /// </summary>
        public void Release() {
            _logger.Write(LogLevel.Info, $"Resources context: {Id}. start '{nameof(Release)}'");
            foreach (IResourcesHandler resourcesHandler in _resourcesHandlers) {
                resourcesHandler.FullRelease();
            }
            _logger.Write(LogLevel.Info, $"Resources context: {Id}. finish '{nameof(Release)}'");
        }

        /// <summary>
        /// A cache hit returns a new handle on the stored object; otherwise the loader fetches the
        /// asset from the resource system. The exception is raised only when no handler claims the
        /// name.
        /// </summary>
        public IResourceRequestHandle<T> GetAsset<T>(string assetName) {
            foreach (IResourcesHandler resourcesHandler in _resourcesHandlers) {
                if (resourcesHandler.HandleGetAsset<T>(assetName, out IResourceRequestHandle<T> holder)) {
                    return holder;
                }
            }
            throw new Exception($"{this}. None of the resource handlers were able to return the asset. AssetName: {assetName}");
        }

        /// <summary>
        /// The cache never claims asynchronous loads, so they always reach the loader and are never
        /// cached.
        /// </summary>
        public IAsyncResourceRequestHandle<T> LoadAsset<T>(string assetName) {
            foreach (IResourcesHandler resourcesHandler in _resourcesHandlers) {
                if (resourcesHandler.HandleLoadAsset<T>(assetName, out IAsyncResourceRequestHandle<T> holder)) {
                    return holder;
                }
            }
            throw new Exception($"{this}. None of the resource handlers were able to return the asset. AssetName: {assetName}");
        }

        /// <summary>
        /// Same routing as the by-name overload; the exception reports the reference's RuntimeKey.
        /// </summary>
        public IAsyncResourceRequestHandle<T> LoadAsset<T>(AssetReference reference) {
            foreach (IResourcesHandler resourcesHandler in _resourcesHandlers) {
                if (resourcesHandler.HandleLoadAsset<T>(reference, out IAsyncResourceRequestHandle<T> holder)) {
                    return holder;
                }
            }
            throw new Exception($"{this}. None of the resource handlers were able to return the asset. RuntimeKey: {reference.RuntimeKey}");
        }

        /// <summary>
        /// Stops at the first handler that recognises the holder id; an id that no handler tracks
        /// is ignored. For a cached asset the cache claims the id, so the loader's holder is not
        /// released here.
        /// </summary>
        public void ReleaseAssetHolder(IResourceHolder holder) {
            foreach (IResourcesHandler resourcesHandler in _resourcesHandlers) {
                if (resourcesHandler.HandleReleaseHolder(holder)) {
                    break;
                }
            }
        }

        /// <summary>
        /// Label queries pass the cache and always go to the loader.
        /// </summary>
        public IResourcesRequestHandle<T> GetAssets<T>(AssetLabelReference label) {
            foreach (IResourcesHandler resourcesHandler in _resourcesHandlers) {
                if (resourcesHandler.HandleGetAsset<T>(label, out IResourcesRequestHandle<T> holder)) {
                    return holder;
                }
            }
            throw new Exception($"{this}. None of the resource handlers were able to return the assets. Label: {label.labelString}");
        }
        
        /// <summary>
        /// Runs on the first status change: it unsubscribes itself and clears the stored operation,
        /// so a later DownloadOnDevice call starts anew. Statuses other than Success and Failed
        /// leave ReadyForFastLoading unchanged.
        /// </summary>
        private void HandleChangeStatusOperationDownloadOnDisk(LoadingStatus status) {
            _logger.Write(LogLevel.Info, $"Resources: {Id}.{nameof(HandleChangeStatusOperationDownloadOnDisk)} with status: {status}");
            _downloadOnDeviceOperation.OnStatusChanged -= HandleChangeStatusOperationDownloadOnDisk;
            if (status == LoadingStatus.Success) {
                ReadyForFastLoading = true;
            }
            if (status == LoadingStatus.Failed) {
                ReadyForFastLoading = false;
            }
            _downloadOnDeviceOperation = null;
        }
        
        /// <summary>
        /// Builds the resource list only when debug logging is enabled, but writes at Info level
        /// either way. For example, names a and b produce the suffix Resources: [a, b], and an
        /// empty list produces [].
        /// </summary>
        private void DownloadOnDeviceLog(List<string> resources) {
            if (_logger.IsEnabled(LogLevel.Debug)) {
                var builder = new System.Text.StringBuilder();
                builder.Append("[");
                for (var i = 0; i < resources.Count; i++) {
                    string resource = resources[i];
                    // The separator is left off after the last element.
                    builder.Append(i != resources.Count - 1 ? $"{resource}, " : $"{resource}");
                }
                builder.Append("]");
                _logger.Write(LogLevel.Info, $"Resources: {Id}. start '{nameof(DownloadOnDevice)}'. Resources: {builder}");
            }
            else {
                _logger.Write(LogLevel.Info, $"Resources: {Id}. start '{nameof(DownloadOnDevice)}'");
            }
        }

        /// <summary>
        /// Endless coroutine that waits UpdateInterval and then calls Execute on every handler. The
        /// cache uses this pass to drop expired entries; the loader's Execute does nothing.
        /// </summary>
        private IEnumerator Process() {
            // A single wait object is created once and yielded again on every pass.
            var updateTimer = new CoroutineSystemWaitForSeconds(UpdateInterval); 
            while (true) {
                yield return updateTimer;
                foreach (IResourcesHandler resourcesHandler in _resourcesHandlers) {
                    resourcesHandler.Execute();
                }
            }
        }
        
        /// <summary>
        /// Caches synchronously fetched prefabs whose behaviour component asks for caching, and
        /// counts live handles per asset. An entry stays in _assetNameCashMap after its last
        /// release until its computed unloadTime has passed.
        /// </summary>
        private class CacheResourcesHandler : IResourcesHandler {
            /// <summary>
            /// Number of most recent use timestamps kept when a history is trimmed.
            /// </summary>
            private const int UsageHistoryCapacity = 40;
            /// <summary>
            /// History length above which ClearObsoleteHistory trims back to UsageHistoryCapacity.
            /// </summary>
            private const int ReorderUsageHistoryCapacity = 50;

            private readonly IdGenerator _idGenerator;
            private readonly ILog        _log;

            private readonly IResourcesContext                                  _resourcesContext;
            private readonly IResourceSystemTimeProvider                        _timeProvider;
            private readonly ResourceBehaviour                                  _defaultPrefabCacheBehaviour;
            /// <summary>
            /// Copied cache configs for assets whose behaviour holds a CachedResourceComponent.
            /// </summary>
            private readonly Dictionary<string, ItemCacheConfig>                _assetNameCacheConfigMap  = new Dictionary<string, ItemCacheConfig>();
            /// <summary>
            /// Live cache entries keyed by asset name.
            /// </summary>
            private readonly Dictionary<string, CacheData>                      _assetNameCashMap         = new Dictionary<string, CacheData>();
            /// <summary>
            /// Recycled CacheData instances, taken from the end of the list.
            /// </summary>
            private readonly List<CacheData>                                    _cacheDataPool            = new List<CacheData>();
            /// <summary>
            /// Scratch map that Execute refills with expired entries, so they can be removed after
            /// enumeration of _assetNameCashMap ends.
            /// </summary>
            private readonly Dictionary<string, CacheData>                      _cachedDictionary         = new Dictionary<string, CacheData>();
            /// <summary>
            /// Every handle id this handler answers for, from a cache hit or from the loader's
            /// first fetch, mapped to its entry.
            /// </summary>
            private readonly Dictionary<int, CacheData>                         _holders                  = new Dictionary<int, CacheData>();
            /// <summary>
            /// Per-asset cache decision, computed on the first load and reused until FullRelease.
            /// </summary>
            private readonly Dictionary<string, bool>                           _useCacheBehaviourMap     = new Dictionary<string, bool>();

            public CacheResourcesHandler(
                IResourcesContext resourcesContext,
                ResourcesSystemLoaderHandler resourceLoader,
                IdGenerator idGenerator,
                ILog log,
                IResourceSystemTimeProvider timeProvider) {
                _resourcesContext = resourcesContext;
                _timeProvider                      = timeProvider;
                _log                               = log;
                _idGenerator                       = idGenerator;
                // Fallback behaviour for prefabs that carry no IResourceBehaviour component,
                // loaded from a Resources folder path.
                _defaultPrefabCacheBehaviour       = Resources.Load<ResourceBehaviour>("ResourceSystem/DefaultPrefabCacheBehaviour");
                // Lets the cache see every synchronous by-name fetch the loader makes.
                resourceLoader.OnLoadAsset        += HandleAssetLoad;
            }

            /// <summary>
            /// On a hit, adds one user, records the use time for CalcUnloadCacheTime, and wraps the
            /// stored object in a new handle with an IdGenerator id. The cast throws if T does not
            /// match the stored object. A miss returns false, so the loader fetches the asset.
            /// </summary>
            public bool HandleGetAsset<T>(string assetName, out IResourceRequestHandle<T> holder) {
                if (_assetNameCashMap.TryGetValue(assetName, out CacheData data)) {
                    data.usages++;
                    data.UsagesTimeHistory.Add(GetTimeNow());
                    int holderId = _idGenerator.GetId();
                    holder = new ResourceRequestHandle<T>(holderId, (T)data.resource);
                    _holders.Add(holderId, data);
                    return true;
                }
                holder = default;
                return false;
            }

            /// <summary>
            /// Async and label requests are never cached; returning false passes them on.
            /// </summary>
            public bool HandleLoadAsset<T>(string assetName, out IAsyncResourceRequestHandle<T> holder) {
                holder = null;
                return false;
            }
            
            public bool HandleLoadAsset<T>(AssetReference reference, out IAsyncResourceRequestHandle<T> holder) {
                holder = null;
                return false;
            }

            public bool HandleGetAsset<T>(AssetLabelReference assetLabel, out IResourcesRequestHandle<T> holder) {
                holder = default;
                return false;
            }

            /// <summary>
            /// Claims only ids in _holders. When the user count reaches zero, an unload time is
            /// scheduled instead of releasing at once. Returning true stops the context's release
            /// loop, so the loader's holder stays loaded while the entry is cached.
            /// </summary>
            public bool HandleReleaseHolder(IResourceHolder holder) {
                var holderId = holder.Id;
                bool hasData = _holders.TryGetValue(holderId, out CacheData data);
                if (hasData) {
                    data.usages--;
                    if (data.usages == 0) {
                        CalcUnloadCacheTime(data);
                    }
                    else if (data.usages < 0) {
                        _log.Error($"Resource: {data.assetName}. usages count: {data.usages}");
                    }
                    _holders.Remove(holderId);
                }
                return hasData;
            }
            
            /// <summary>
            /// Returns every entry to the pool without releasing the underlying holders; the
            /// loader's FullRelease, called after this one, releases them.
            /// </summary>
            public void FullRelease() {
                foreach (KeyValuePair<string,CacheData> cachedData in _assetNameCashMap) {
                    ReturnCacheData(cachedData.Value);
                }
                _assetNameCacheConfigMap.Clear();
                _assetNameCashMap.Clear();
                _holders.Clear();
                _useCacheBehaviourMap.Clear();
                _cachedDictionary.Clear();
            }

            public void Execute() {
                _cachedDictionary.Clear();
                float time = GetTimeNow();
                foreach (KeyValuePair<string,CacheData> cashedData in _assetNameCashMap) {
                    // An entry is expired when it has no users left and its unloadTime has already
                    // passed.
                    if (cashedData.Value.usages <= 0 && time > cashedData.Value.unloadTime) {
                        _cachedDictionary.Add(cashedData.Key, cashedData.Value);
                    }
                }
                // Expired entries are removed here, after the first loop, because changing a
                // dictionary while enumerating it throws.
                foreach (KeyValuePair<string,CacheData> cachedData in _cachedDictionary) {
                    CacheData data = _assetNameCashMap[cachedData.Key];
                    _assetNameCashMap.Remove(cachedData.Key);
                    // Routed through the context so the handler that tracks this holder id
                    // releases it. Normally that is the loader, which recorded the id at fetch
                    // time.
                    _resourcesContext.ReleaseAssetHolder(cachedData.Value.resourceHolder);
                    ReturnCacheData(data);   
                }
            }
            
            /// <summary>
            /// Called by the loader after each synchronous by-name fetch, with the loader's holder
            /// id.
            /// </summary>
            private void HandleAssetLoad(int holderId, string assetName, ICommonResourceRequestHandle holder) {
                // The cache decision is computed only on the first fetch of a name.
                if (!_useCacheBehaviourMap.TryGetValue(assetName, out bool useCache)) {
                    // Only prefabs can be cached; any other asset type is marked as non-cached.
                    if (holder.CommonValue is GameObject prefab) {
                        var behaviour = prefab.GetComponent<IResourceBehaviour>() ?? _defaultPrefabCacheBehaviour;
                        // An explicit non-cache component takes precedence over a cache component.
                        if (behaviour.TryGet(out NonCacheResourceComponent _)) {
                            useCache = false;
                        }
                        else if (useCache = behaviour.TryGet(out CachedResourceComponent cachedResourceComponent)) {
                            // A config with no usage rules is rejected; with no rules,
                            // CalcUnloadCacheTime would leave the delay at int.MaxValue.
                            if (cachedResourceComponent.CacheConfig.Copy().usagesConfig.Count == 0) {
                                throw new Exception("Cash config for: " + assetName + ". not valid");
                            }
                            _assetNameCacheConfigMap[assetName] = cachedResourceComponent.CacheConfig.Copy();
                        }
                        _useCacheBehaviourMap[assetName] = useCache;
                    }
                    else {
                        _useCacheBehaviourMap[assetName] = false;
                    }
                }
                
                if (!useCache) return;
                
                // The first cached fetch creates the entry with one user, the loader's handle. The
                // holder is kept so Execute can release it later.
                if (!_assetNameCashMap.TryGetValue(assetName, out CacheData data)) {
                    data = GetCacheData();
                    data.resource = holder.CommonValue;
                    data.usages = 1;
                    data.assetName = assetName;
                    data.resourceHolder = holder;
                    data.UsagesTimeHistory.Add(GetTimeNow());
                    _assetNameCashMap.Add(assetName, data);
                }
                
                // The loader's holder id is mapped to the entry so its release is counted here.
                _holders.Add(holderId, data);
            }

            private float GetTimeNow() {
                return _timeProvider.GetTime();
            }

            /// <summary>
            /// Pops from the end of the pool to avoid shifting elements; allocates only when the
            /// pool is empty.
            /// </summary>
            private CacheData GetCacheData() {
                if (_cacheDataPool.Count > 0) {
                    int lastIndex = _cacheDataPool.Count - 1;
                    CacheData getLastCacheData = _cacheDataPool[lastIndex];
                    _cacheDataPool.RemoveAt(lastIndex);
                    return getLastCacheData;
                }
                return new CacheData(UsageHistoryCapacity);
            }

            /// <summary>
            /// Clears the entry before pooling so it holds no asset references.
            /// </summary>
            private void ReturnCacheData(CacheData data) {
                data.Dispose();
                _cacheDataPool.Add(data);
            }

            /// <summary>
            /// Worked example with rules A {usagesInterval 10, count 3, lifeTimeAfterLastRelease 5}
            /// and B {60, 10, 30}. The delay starts at the smallest lifetime, 5. With 4 uses in the
            /// last 10 s and 6 in the last 60 s, only A is met, so unloadTime = now + 5. With 12
            /// uses in the last 60 s, B is met as well and the delay rises to 30.
            /// </summary>
            private  void CalcUnloadCacheTime(CacheData data) {
                // Keeps the history bounded before it is scanned.
                ClearObsoleteHistory(data);
                List<UsagesCacheConfig> config = _assetNameCacheConfigMap[data.assetName].usagesConfig;
                float time = GetTimeNow();
                int unloadDelay = int.MaxValue;
                for (var i = 0; i < config.Count; i++) {
                    UsagesCacheConfig usagesConfig =  config[i];
                    unloadDelay = Mathf.Min(unloadDelay, usagesConfig.lifeTimeAfterLastRelease);
                }
                for (var i = 0; i < config.Count; i++) {
                    UsagesCacheConfig usagesConfig =  config[i];
                    float borderTime = time - usagesConfig.usagesInterval;
                    // Here delay counts the history stamps newer than borderTime.
                    var delay = 0;
                    foreach (float usagesTime in data.UsagesTimeHistory) {
                        if (usagesTime > borderTime) {
                            delay++;
                        }
                    }

                    // A met rule can only lengthen the delay, so the longest lifetime among the
                    // met rules wins.
                    if (delay >= usagesConfig.count) {
                        unloadDelay = Mathf.Max(unloadDelay, usagesConfig.lifeTimeAfterLastRelease);
                    }
                }
                data.unloadTime = time + unloadDelay;
            }

            /// <summary>
            /// Example: with 51 stamps, shiftCount is 11; the loop moves the newest 40 to the
            /// front, and the 11 left at the tail are removed, leaving 40. Histories of 50 or fewer
            /// are left alone.
            /// </summary>
            private void ClearObsoleteHistory(CacheData data) {
                if (data.UsagesTimeHistory.Count <= ReorderUsageHistoryCapacity) return;
                int shiftCount = data.UsagesTimeHistory.Count - UsageHistoryCapacity;
                for (var i = 0; i < data.UsagesTimeHistory.Count - shiftCount; i++) {
                    data.UsagesTimeHistory[i] = data.UsagesTimeHistory[i + shiftCount];
                }
                for (var i = 0; i < shiftCount; i++) {
                    data.UsagesTimeHistory.RemoveAt(data.UsagesTimeHistory.Count - 1);
                }
            }
        }

        /// <summary>
        /// Pooled cache entry for one asset: the stored object, the loader's holder, the live user
        /// count and the recent use times.
        /// </summary>
        private class CacheData {
            public          float            unloadTime;
            public          int              usages;
            public          string           assetName;
            public          IResourceHolder  resourceHolder;
            /// <summary>
            /// Time-provider stamps, oldest first, appended on each use.
            /// </summary>
            public readonly List<float>      UsagesTimeHistory;
            public          object           resource;

            public CacheData(int historyCapacity) {
                UsagesTimeHistory = new List<float>(historyCapacity);
            }
            
            /// <summary>
            /// Resets the fields for reuse from the pool; the history list keeps its capacity.
            /// </summary>
            public void Dispose() {
                usages = default;
                assetName = string.Empty;
                resourceHolder = null;
                UsagesTimeHistory.Clear();
                resource = null;
            }
        }
        /// <summary>
        /// Terminal handler: each request method fetches from the resource system, records the
        /// holder by id and returns true.
        /// </summary>
        private class ResourcesSystemLoaderHandler : IResourcesHandler {
            
            private readonly IResourceSystem                      _resourceSystem;
            /// <summary>
            /// Holders handed out and not yet released, keyed by id; Add throws if an id is already
            /// present.
            /// </summary>
            private readonly Dictionary<int, IResourceHolder>     _holders = new Dictionary<int, IResourceHolder>();
            /// <summary>
            /// Raised only by the synchronous by-name get, with the holder id, asset name and
            /// holder; the cache handler subscribes to it.
            /// </summary>
            public event Action<int, string, ICommonResourceRequestHandle> OnLoadAsset;
            public ResourcesSystemLoaderHandler(IResourceSystem resourceSystem) {
                _resourceSystem = resourceSystem;
            }
            public bool HandleGetAsset<T>(string assetName, out IResourceRequestHandle<T> holder) {
                holder = _resourceSystem.GetAsset<T>(assetName);
                _holders.Add(holder.Id, holder);
                // Raised after the holder is recorded, so the cache can map the same id.
                OnLoadAsset?.Invoke(holder.Id, assetName, holder);
                return true;
            }
            
            public bool HandleLoadAsset<T>(string assetName, out IAsyncResourceRequestHandle<T> holder) {
                holder = _resourceSystem.LoadAsset<T>(assetName);
                _holders.Add(holder.Id, holder);
                return true;
            }

            public bool HandleLoadAsset<T>(AssetReference reference, out IAsyncResourceRequestHandle<T> holder) {
                holder = _resourceSystem.LoadAsset<T>(reference);
                _holders.Add(holder.Id, holder);
                return true;
            }
            
            public bool HandleGetAsset<T>(AssetLabelReference assetLabel, out IResourcesRequestHandle<T> holder) {
                holder = _resourceSystem.GetAssets<T>(assetLabel);
                _holders.Add(holder.Id, holder);
                return true;
            }

            /// <summary>
            /// Releases to the resource system only the holders it recorded. The cache handler gets
            /// the chance to claim ids first.
            /// </summary>
            public bool HandleReleaseHolder(IResourceHolder holder) {
                var holderId = holder.Id;
                bool hasData = _holders.TryGetValue(holderId, out IResourceHolder data);
                if (hasData) {
                    _holders.Remove(holderId);
                    _resourceSystem.ReleaseHolder(data);
                }
                return hasData;
            }
            
            /// <summary>
            /// Releases every recorded holder, then clears the map.
            /// </summary>
            public void FullRelease() {
                foreach (KeyValuePair<int,IResourceHolder> cashedData in _holders) {
                    _resourceSystem.ReleaseHolder(cashedData.Value);
                }
                _holders.Clear();
            }

            /// <summary>
            /// Nothing to do on the periodic pass.
            /// </summary>
            public void Execute() {}
        }

    }
}
