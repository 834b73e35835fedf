// Stand-in for UnityEngine.SleepTimeout: the values of Screen.sleepTimeout.
namespace UnityEngine
{
    public sealed class SleepTimeout
    {
        public const int SystemSetting = -2;
    }
}
