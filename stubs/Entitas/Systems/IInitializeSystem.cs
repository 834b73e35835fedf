// Stand-in for Entitas.IInitializeSystem: a system run once by Systems.Initialize().
namespace Entitas
{
    public interface IInitializeSystem : ISystem
    {
        void Initialize();
    }
}
