/*
 * Asset access: GetAsset returns a typed request handle for a named asset within a context string,
 * and holders are released one at a time or all together.
 */
using Services.ResourcesStorageService;

namespace Talvitec.Jas.Client.Core.Components
{
    public interface IResourcesAggregator
    {
        void ReleaseAllAssetHolders();
        IResourceRequestHandle<T> GetAsset<T>(string assetName, string context);
        void ReleaseAssetHolder(IResourceHolder resourceHolder);
    }
}
