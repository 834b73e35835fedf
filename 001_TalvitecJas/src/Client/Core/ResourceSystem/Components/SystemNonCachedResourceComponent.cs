/*
 * Plain C# counterpart of NonCacheResourceComponent that needs no MonoBehaviour; it has no
 * members.
 */
namespace Talvitec.Jas.Client.Core.ResourceSystem.Components
{
    public class SystemNonCachedResourceComponent : INonCachedResourceComponent
    {
    }
}
