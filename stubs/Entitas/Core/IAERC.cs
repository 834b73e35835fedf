// Stand-in for Entitas.IAERC: the reference counter that keeps an entity alive while owners retain it.
namespace Entitas
{
    public interface IAERC
    {
        int retainCount { get; }

        void Retain(object owner);

        void Release(object owner);
    }
}
