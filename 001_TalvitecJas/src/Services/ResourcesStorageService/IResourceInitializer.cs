namespace Services.ResourcesStorageService
{
    /// <summary>
    /// A component of a loaded prefab that sets itself up when the resource system loads it,
    /// before the asset is handed out.
    /// </summary>
    public interface IResourceInitializer
    {
        void ResourceLoad();
    }
}
