using System;
using UnityEngine;
using UnityEngine.Serialization;

namespace Talvitec.Jas.Client.Core.ResourceSystem.Components
{
    /// <summary>
    /// Represents a single config of how many usages of items are kept for a specific time. 
    /// </summary>
    [Serializable]
    public class UsagesCacheConfig
    {
        public int count;

        /// <summary>
        /// FormerlySerializedAs keeps values saved under the old Ms name. The stored numbers are
        /// carried over unchanged and are now read in seconds.
        /// </summary>
        [FormerlySerializedAs("usagesIntervalMs")]
        [Tooltip("Sec")]
        public int usagesInterval;

        [Tooltip("Sec")]
        [FormerlySerializedAs("lifeTimeAfterLastReleaseMs")]
        public int lifeTimeAfterLastRelease = 1000;

        /// <summary>
        /// This is a member-wise copy; all fields are value types.
        /// </summary>
        public UsagesCacheConfig Copy()
        {
            return new UsagesCacheConfig
            {
                count = count,
                usagesInterval = usagesInterval,
                lifeTimeAfterLastRelease = lifeTimeAfterLastRelease,
            };
        }
    }
}
