/*
 * Tracks asset handles obtained through the injected resource context manager, keyed by handle Id,
 * so they can be released one at a time or all together. The manager is field-injected and must be
 * set before any method runs.
 */
using System.Collections.Generic;
using Services.ResourcesStorageService;
using Zenject;

namespace Talvitec.Jas.Client.Core.Components
{
    public class ResourcesAggregator : IResourcesAggregator
    {
        private readonly Dictionary<int, IResourceHolder> _resourceHolders = new Dictionary<int, IResourceHolder>();

        [Inject]
        private readonly IResourceContextManager _resourceContextManager;

        public void ReleaseAllAssetHolders()
        {
            // Each tracked handle is released before the dictionary is cleared.
            foreach (var key in _resourceHolders)
            {
                _resourceContextManager.ReleaseAssetHolder(key.Value);
            }

            _resourceHolders.Clear();
        }

        public IResourceRequestHandle<T> GetAsset<T>(string assetName, string context)
        {
            var resourceAssetHandle = _resourceContextManager.GetAsset<T>(assetName, context);
            // Dictionary.Add throws ArgumentException if a handle with the same Id is already
            // tracked.
            _resourceHolders.Add(resourceAssetHandle.Id, resourceAssetHandle);

            return resourceAssetHandle;
        }

        public void ReleaseAssetHolder(IResourceHolder resourceHolder)
        {
            var assetId = resourceHolder.Id;
            
            // Holders not obtained through GetAsset, or already released, are ignored; the stored
            // handle with that Id is the one released.
            if (_resourceHolders.TryGetValue(assetId, out var handler))
            {
                _resourceContextManager.ReleaseAssetHolder(handler);
                _resourceHolders.Remove(assetId);
            }
        }
    }
}
