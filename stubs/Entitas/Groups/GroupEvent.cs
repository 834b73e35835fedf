// Stand-in for Entitas.GroupEvent: which group changes a collector gathers.
namespace Entitas
{
    public enum GroupEvent : byte
    {
        Added,
        Removed,
        AddedOrRemoved
    }
}
