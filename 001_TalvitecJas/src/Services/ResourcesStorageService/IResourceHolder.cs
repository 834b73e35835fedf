namespace Services.ResourcesStorageService
{
    /// <summary>
    /// A handed-out asset, known by its Id until it is released.
    /// </summary>
    public interface IResourceHolder
    {
        int Id { get; }
    }
}
