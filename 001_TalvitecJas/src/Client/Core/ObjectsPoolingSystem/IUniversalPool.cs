/*
 * Hands out pooled items of any reference type that is IPoolable and new()-constructible.
 */
namespace Talvitec.Jas.Client.Core.ObjectsPoolingSystem
{
    public interface IUniversalPool
    {
        T GetItem<T>()
            where T : class, IPoolable, new();
    }
}
