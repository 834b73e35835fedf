/*
 * Serializable list of usage-based cache rules for one item, with a deep copy helper.
 */
using System;
using System.Collections.Generic;

namespace Talvitec.Jas.Client.Core.ResourceSystem.Components
{
    [Serializable]
    public class ItemCacheConfig
    {
        public List<UsagesCacheConfig> usagesConfig;

        /// <summary>
        /// Copies every entry, so edits to the copy never touch the serialized data; usagesConfig
        /// must not be null.
        /// </summary>
        public ItemCacheConfig Copy()
        {
            var copy = new ItemCacheConfig();
            copy.usagesConfig = new List<UsagesCacheConfig>();
            foreach (var config in usagesConfig)
            {
                copy.usagesConfig.Add(config.Copy());
            }
            return copy;
        }
    }
}
