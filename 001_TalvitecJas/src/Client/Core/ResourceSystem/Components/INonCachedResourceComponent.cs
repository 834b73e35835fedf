namespace Talvitec.Jas.Client.Core.ResourceSystem.Components
{
    /// <summary>
    /// Marks a resource that is not kept in the cache.
    /// </summary>
    public interface INonCachedResourceComponent : IResourceComponent
    {
    }
}
