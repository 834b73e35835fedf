// Stand-in for Entitas.IMatcher<TEntity>: a rule over component indices that an entity matches or not.
namespace Entitas
{
    public interface IMatcher<TEntity> where TEntity : class, IEntity
    {
        int[] indices { get; }

        bool Matches(TEntity entity);
    }
}
