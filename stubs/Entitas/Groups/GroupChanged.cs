// Stand-in for Entitas.GroupChanged<TEntity>: the handler of a group's entity added/removed events.
namespace Entitas
{
    public delegate void GroupChanged<TEntity>(IGroup<TEntity> group, TEntity entity, int index, IComponent component) where TEntity : class, IEntity;
}
