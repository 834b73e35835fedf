// Stand-in for Entitas.ISystem: the marker of every system that Systems can hold.
namespace Entitas
{
    public interface ISystem
    {
    }
}
