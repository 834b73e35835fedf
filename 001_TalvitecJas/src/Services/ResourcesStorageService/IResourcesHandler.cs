/*
 * One link in a context's handler chain. A request method returns true and fills the out handle
 * when it takes the request, or false to pass it on. Execute runs on each periodic pass.
 */
using UnityEngine.AddressableAssets;

namespace Services.ResourcesStorageService {
    public interface IResourcesHandler {
        bool HandleGetAsset<T>(string assetName, out IResourceRequestHandle<T> holder);
        bool HandleLoadAsset<T>(string assetName, out IAsyncResourceRequestHandle<T> holder);
        bool HandleLoadAsset<T>(AssetReference reference, out IAsyncResourceRequestHandle<T> holder);
        bool HandleGetAsset<T>(AssetLabelReference assetLabel, out IResourcesRequestHandle<T> holder);
        bool HandleReleaseHolder(IResourceHolder holder);
        void FullRelease();
        void Execute();
    }
}
