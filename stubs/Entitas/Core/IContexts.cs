// Stand-in for Entitas.IContexts: the generated Contexts class lists every context it owns.
namespace Entitas
{
    public interface IContexts
    {
        IContext[] allContexts { get; }
    }
}
