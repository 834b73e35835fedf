// Stand-in for Entitas.IGroup<TEntity>: the live set of a context's entities that match one matcher.
using System.Collections.Generic;

namespace Entitas
{
    public interface IGroup<TEntity> : IGroup where TEntity : class, IEntity
    {
        event GroupChanged<TEntity> OnEntityAdded;
        /// <summary>
        /// Entitas also declares an OnEntityUpdated event in this interface, which this stub leaves
        /// out.
        /// </summary>
        event GroupChanged<TEntity> OnEntityRemoved;

        IMatcher<TEntity> matcher { get; }

        void HandleEntitySilently(TEntity entity);
        GroupChanged<TEntity> HandleEntity(TEntity entity);
        void UpdateEntity(TEntity entity, int index, IComponent previousComponent, IComponent newComponent);

        TEntity[] GetEntities();
        List<TEntity> GetEntities(List<TEntity> buffer);
        TEntity GetSingleEntity();
        IEnumerable<TEntity> AsEnumerable();
        HashSet<TEntity>.Enumerator GetEnumerator();
    }
}
