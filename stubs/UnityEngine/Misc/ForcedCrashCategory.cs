// Stand-in for UnityEngine.Diagnostics.ForcedCrashCategory: the kind of crash Utils.ForceCrash causes.
namespace UnityEngine.Diagnostics
{
    public enum ForcedCrashCategory
    {
        AccessViolation = 0,
        Abort = 2,
    }
}
