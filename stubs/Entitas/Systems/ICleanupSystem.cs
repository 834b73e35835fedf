// Stand-in for Entitas.ICleanupSystem: a system run on every Systems.Cleanup(), after the execute systems.
namespace Entitas
{
    public interface ICleanupSystem : ISystem
    {
        void Cleanup();
    }
}
