// Stand-in for Entitas.ICollector: gathers the entities that entered or left some groups until cleared.
namespace Entitas
{
    public interface ICollector
    {
        int count { get; }

        void Activate();
        void Deactivate();
        void ClearCollectedEntities();
    }
}
