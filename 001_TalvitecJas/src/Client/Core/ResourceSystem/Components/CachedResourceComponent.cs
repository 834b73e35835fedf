/*
 * Marks a resource as cached and exposes the platform-resolved config of its assigned
 * ItemCacheConfigContainer asset.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.Core.ResourceSystem.Components
{
    public class CachedResourceComponent : BaseResourceComponent
    {
        [SerializeField]
        private ItemCacheConfigContainer cacheConfig;

        public ItemCacheConfig CacheConfig => cacheConfig.CacheConfig;
    }
}
