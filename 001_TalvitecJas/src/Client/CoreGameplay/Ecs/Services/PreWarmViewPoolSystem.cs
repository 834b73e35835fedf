using Services.ResourcesStorageService;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Services
{
    /// <summary>
    /// Reads the PrewarmConfig asset from Resources and asks the view service to prewarm one pool
    /// per configured prefab, with the record's count, under the "projectiles" label.
    /// </summary>
    public class PreWarmViewPoolSystem
    {
        private const string ConfigPath = "ResourceSystem/CachingConfigs/PrewarmConfig";

        public void Preload(UnityViewService viewService)
        {
            // Assumes an asset exists at ConfigPath. The platform-specific record list is chosen
            // by PrewarmConfig.Settings.
            var config = Resources.Load<PrewarmConfig>(ConfigPath);
            
            foreach (var record in config.Settings)
            {
                viewService.PrewarmPool(record.prefab.AssetName, record.count, "projectiles");
            }
        }
    }
}
