// Stand-in for UnityEngine.StackTraceLogType: how much stack trace a log type carries.
namespace UnityEngine
{
    public enum StackTraceLogType
    {
        None = 0,
        ScriptOnly = 1,
        Full = 2,
    }
}
