// Stand-in for Entitas.IReactiveSystem: an execute system driven by a collector, which Systems can switch
// on and off.
namespace Entitas
{
    public interface IReactiveSystem : IExecuteSystem
    {
        void Activate();
        void Deactivate();
        void Clear();
    }
}
