// Stand-in for Entitas.IContext<TEntity>: a context that creates entities of one type and keeps groups of them.
namespace Entitas
{
    public interface IContext<TEntity> : IContext where TEntity : class, IEntity
    {
        TEntity CreateEntity();
        TEntity[] GetEntities();
        IGroup<TEntity> GetGroup(IMatcher<TEntity> matcher);
    }
}
