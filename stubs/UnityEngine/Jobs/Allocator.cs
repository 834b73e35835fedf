// Stand-in for Unity.Collections.Allocator: how long a native container's memory lives (all managed here).
namespace Unity.Collections
{
    public enum Allocator
    {
        Invalid = 0,
        None = 1,
        Temp = 2,
        TempJob = 3,
        Persistent = 4,
    }
}
