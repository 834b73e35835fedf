/*
 * Supplies Unity's real time since startup in seconds, unaffected by time scale, as the clock for
 * cache expiry.
 */
using UnityEngine;

namespace Services.ResourcesStorageService {
    public class RealtimeUnityTimeProvider : IResourceSystemTimeProvider {
        public float GetTime() {
            return Time.realtimeSinceStartup;
        }
    }
}
