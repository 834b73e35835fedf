// Stand-in for Entitas.IComponent: the marker that every component class implements.
namespace Entitas
{
    public interface IComponent
    {
    }
}
