/*
 * Forces blocking full garbage collections before and after Resources.UnloadUnusedAssets, so
 * objects dropped by the first pass no longer hold assets when unloading starts.
 */
using System;
using UnityEngine;

namespace Talvitec.Jas.Client.Utils
{
    public sealed class GcUtils
    {
        public static void ForceCleanResources()
        {
            GC.Collect();
            GC.Collect(2, GCCollectionMode.Forced, true);

            Resources.UnloadUnusedAssets();

            GC.Collect();
            GC.Collect(2, GCCollectionMode.Forced, true);
        }
    }
}
