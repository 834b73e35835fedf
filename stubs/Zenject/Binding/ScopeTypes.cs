// Stand-in for Zenject's ScopeTypes: whether a binding makes a new object for each request or one shared object.
namespace Zenject
{
    public enum ScopeTypes
    {
        Transient,
        Singleton,
    }
}
