// Stand-in for Unity.Collections.NativeArrayOptions: whether a new native array is zeroed.
namespace Unity.Collections
{
    public enum NativeArrayOptions
    {
        UninitializedMemory = 0,
        ClearMemory = 1,
    }
}
