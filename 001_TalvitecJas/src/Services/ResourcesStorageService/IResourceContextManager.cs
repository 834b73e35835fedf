/*
 * Contract for named groups of Addressables content: a context is registered, its content is
 * fetched through a loading operation, and assets are then served as handles, either at once or
 * asynchronously, found by name, label or AssetReference.
 */
using UnityEngine.AddressableAssets;

namespace Services.ResourcesStorageService
{
    /// <summary>
    /// Resource contexts by name: registered, then downloaded, then serving assets until released.
    /// </summary>
    public interface IResourceContextManager
    {
        void RegisterContext(IResourcesContext context);
        ILoadingOperation DownloadContext(string contextName);
        IResourceRequestHandle<T> GetAsset<T>(string assetName, string contextName);
        /// <summary>
        /// Gives every asset that carries the label in the named context; the handle is also a
        /// resource holder.
        /// </summary>
        IResourcesRequestHandle<T> GetAssets<T>(AssetLabelReference label, string contextName);
        IAsyncResourceRequestHandle<T> LoadAsset<T>(string assetName, string contextName);
        IAsyncResourceRequestHandle<T> LoadAsset<T>(AssetReference reference, string contextName);
        void ReleaseAssetHolder(IResourceHolder holder);
        void ReleaseContext(string id);
        bool ContextIsDownload(string contextId);
    }
}
