/*
 * Immutable handle for an asset that was already loaded; it pairs the release id with the value,
 * both typed and as object.
 */
namespace Services.ResourcesStorageService
{
    public readonly struct ResourceRequestHandle<T> : IResourceRequestHandle<T>, ICommonResourceRequestHandle, IResourceHolder
    {
        public int Id { get; }
        public T Value { get; }

        public ResourceRequestHandle(int id, T value)
        {
            Id = id;
            Value = value;
        }

        public object CommonValue => Value;
    }
}
