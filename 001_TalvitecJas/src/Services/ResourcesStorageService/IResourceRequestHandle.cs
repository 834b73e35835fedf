/*
 * A handle that gives one requested asset; it is covariant in the asset type.
 */
namespace Services.ResourcesStorageService
{
    public interface IResourceRequestHandle<out T> : ICommonResourceRequestHandle
    {
        T Value { get; }
    }
}
