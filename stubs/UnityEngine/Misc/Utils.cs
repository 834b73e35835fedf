// Stand-in for UnityEngine.Diagnostics.Utils: crashes the player on purpose (to test crash reporting): the process ends.
using System;

namespace UnityEngine.Diagnostics
{
    public static class Utils
    {
        public static void ForceCrash(ForcedCrashCategory crashCategory) => Environment.FailFast("Forced crash: " + crashCategory);
    }
}
