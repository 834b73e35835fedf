// Stand-in for Entitas.IExecuteSystem: a system run on every Systems.Execute().
namespace Entitas
{
    public interface IExecuteSystem : ISystem
    {
        void Execute();
    }
}
