namespace Services.ResourcesStorageService
{
    /// <summary>
    /// The clock that resource caches measure their unload delays by, in seconds.
    /// </summary>
    public interface IResourceSystemTimeProvider
    {
        float GetTime();
    }
}
