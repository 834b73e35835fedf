namespace Services.ResourcesStorageService
{
    /// <summary>
    /// A request handle whose asset is read without knowing its type.
    /// </summary>
    public interface ICommonResourceRequestHandle : IResourceHolder
    {
        object CommonValue { get; }
    }
}
