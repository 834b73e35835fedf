/*
 * ScriptableObject that holds a default ItemCacheConfig plus per-platform overrides. The first
 * read of CacheConfig chooses the override that matches the running platform, once per loaded
 * instance. If no override matches, it falls back to the default. In the editor, OnValidate checks
 * that no platform is listed twice.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Serialization;

namespace Talvitec.Jas.Client.Core.ResourceSystem.Components
{
    public class ItemCacheConfigContainer : ScriptableObject
    {
        [FormerlySerializedAs("cacheConfig")]
        [SerializeField]
        private ItemCacheConfig defaultCacheConfig;

        [SerializeField]
        private List<PlatformOverrideConfig> platformConfigs;
        
        /// <summary>
        /// These fields are NonSerialized, so the resolved override and the flag below are rebuilt
        /// after each load and never saved into the asset.
        /// </summary>
        [NonSerialized]
        private PlatformOverrideConfig _overrideConfig;
        [NonSerialized]
        private bool _init;
        
        public ItemCacheConfig CacheConfig
        {
            get
            {
                TryFillOverrideConfig();
                return _overrideConfig == null ? defaultCacheConfig : _overrideConfig.cacheConfig;
            }
        }

        /// <summary>
        /// Configs are scanned in list order and the first one naming the current platform wins.
        /// For example, if A lists Android and IPhonePlayer and B lists Android, Android uses A.
        /// The flag is set before the scan, so a miss is cached too and later reads return the
        /// default without scanning again.
        /// </summary>
        private void TryFillOverrideConfig()
        {
            if (_init == false)
            {
                _init = true;
                var currentPlatform = UnityEngine.Application.platform;
                foreach (var configContainer in platformConfigs)
                {
                    foreach (var platform in configContainer.platforms)
                    {
                        if (currentPlatform == platform)
                        {
                            _overrideConfig = configContainer;
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A platform repeated inside one config counts as a duplicate, just like one shared by two
        /// configs. Each such platform is logged once, e.g. "Name. Duplicate platform configs!!!
        /// Needs to be fixed: [ Android,  ]".
        /// </summary>
        private void OnValidate()
        {
            var cachedPlatforms = new HashSet<RuntimePlatform>();
            var invalidPlatforms = new HashSet<RuntimePlatform>();
            bool hasErrors = false;
            foreach (var config in platformConfigs)
            {
                foreach (var platform in config.platforms)
                {
                    if (cachedPlatforms.Contains(platform))
                    {
                        invalidPlatforms.Add(platform);
                        hasErrors = true;
                    }
                    cachedPlatforms.Add(platform);
                }
            }

            if (hasErrors)
            {
                var builder = new StringBuilder();
                builder.Append(name + ". Duplicate platform configs!!! Needs to be fixed: [ ");
                foreach (var platform in invalidPlatforms)
                {
                    builder.Append($"{platform}, ");
                }
                builder.Append(" ]");
                Debug.LogError(builder);
            }
        }

        [Serializable]
        private class PlatformOverrideConfig
        {
            public List<RuntimePlatform> platforms;
            public ItemCacheConfig cacheConfig;
        }
    }
}
