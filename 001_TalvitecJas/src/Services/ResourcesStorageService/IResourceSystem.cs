using System.Collections.Generic;
using UnityEngine.AddressableAssets;

namespace Services.ResourcesStorageService
{
    /// <summary>
    /// Loads assets by name, reference or label. Every handle goes back through ReleaseHolder.
    /// </summary>
    public interface IResourceSystem
    {
        ILoadingOperation Initialize();
        ILoadingOperation DownloadOnDisk(IList<string> assets);
        IResourceRequestHandle<T> GetAsset<T>(string assetName);
        IAsyncResourceRequestHandle<T> LoadAsset<T>(string assetName);
        IAsyncResourceRequestHandle<T> LoadAsset<T>(AssetReference reference);
        IResourcesRequestHandle<T> GetAssets<T>(AssetLabelReference label);
        void ReleaseHolder(IResourceHolder holder);
    }
}
