/*
 * Contract for a named resource context: download its required resources to disk, fetch single
 * assets synchronously or asynchronously, fetch assets by label, release individual handles, or
 * release everything at once. ReadyForFastLoading reports the outcome of a finished download.
 */
using Talvitec.Jas.Client.Core.Aggregators;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.ResourceSystem;
using UnityEngine.AddressableAssets;

namespace Services.ResourcesStorageService {
    public interface IResourcesContext {
        string              Id { get; }
        bool                ReadyForFastLoading { get; }

        ILoadingOperation               DownloadOnDevice();
        void                            Release();
        IResourceRequestHandle<T>       GetAsset<T>(string assetName);
        IAsyncResourceRequestHandle<T>  LoadAsset<T>(string assetName);
        IAsyncResourceRequestHandle<T>  LoadAsset<T>(AssetReference reference);
        void                            ReleaseAssetHolder(IResourceHolder holder);
        IResourcesRequestHandle<T>      GetAssets<T>(AssetLabelReference label);
    }
}
