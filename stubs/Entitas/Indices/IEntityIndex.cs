// Stand-in for Entitas.IEntityIndex: an index a context holds by name, kept current from one group.
namespace Entitas
{
    public interface IEntityIndex
    {
        string name { get; }

        void Activate();
        void Deactivate();
    }
}
