// Stand-in for Entitas.ICollector<TEntity>: a collector of one entity type.
using System.Collections.Generic;

namespace Entitas
{
    public interface ICollector<TEntity> : ICollector where TEntity : class, IEntity
    {
        HashSet<TEntity> collectedEntities { get; }
    }
}
