// Stand-in for Entitas.ITearDownSystem: a system run once by Systems.TearDown().
namespace Entitas
{
    public interface ITearDownSystem : ISystem
    {
        void TearDown();
    }
}
