using Talvitec.Jas.Shared.ResourceSystem;

namespace Services.ResourcesStorageService
{
    /// <summary>
    /// Value can be read once Status is Success.
    /// </summary>
    public interface IAsyncResourceRequestHandle<out T> : IResourceHolder
    {
        LoadingStatus Status { get; }
        T Value { get; }
    }
}
