// Stand-in for Entitas.IGroup: the part of a group that does not depend on the entity type.
namespace Entitas
{
    public interface IGroup
    {
        int count { get; }
    }
}
