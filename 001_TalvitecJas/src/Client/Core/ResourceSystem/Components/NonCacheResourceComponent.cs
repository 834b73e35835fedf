/*
 * Marker MonoBehaviour that tags a resource as not cached; it adds no members.
 */
namespace Talvitec.Jas.Client.Core.ResourceSystem.Components
{
    public class NonCacheResourceComponent : BaseResourceComponent, INonCachedResourceComponent
    {
    }
}
