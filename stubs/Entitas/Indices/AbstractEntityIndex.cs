// Stand-in for Entitas.AbstractEntityIndex<TEntity, TKey>: the common part of EntityIndex and
// PrimaryEntityIndex. It follows its group: an entity entering is indexed under the key taken from the
// component that came in, an entity leaving is unindexed under the key of the component that went out
// (a replaced component does both). Each indexed entity is retained by the index.
using System;
using System.Collections.Generic;

namespace Entitas
{
    public abstract class AbstractEntityIndex<TEntity, TKey> : IEntityIndex where TEntity : class, IEntity
    {
        protected readonly string _name;
        protected readonly IGroup<TEntity> _group;
        protected readonly Func<TEntity, IComponent, TKey> _getKey;

        protected AbstractEntityIndex(string name, IGroup<TEntity> group, Func<TEntity, IComponent, TKey> getKey)
        {
            _name = name;
            _group = group;
            _getKey = getKey;
        }

        public string name => _name;

        public virtual void Activate()
        {
            _group.OnEntityAdded += onEntityAdded;
            _group.OnEntityRemoved += onEntityRemoved;
        }

        public virtual void Deactivate()
        {
            _group.OnEntityAdded -= onEntityAdded;
            _group.OnEntityRemoved -= onEntityRemoved;
            clear();
        }

        /// <summary>
        /// Indexes the entities already in the group, each under the key of the group's component.
        /// </summary>
        protected void indexEntities(IGroup<TEntity> group)
        {
            var indices = group.matcher.indices;
            foreach (var entity in group.GetEntities())
            {
                var component = indices.Length == 1 ? entity.GetComponent(indices[0]) : null;
                addEntity(_getKey(entity, component), entity);
            }
        }

        void onEntityAdded(IGroup<TEntity> group, TEntity entity, int index, IComponent component)
        {
            addEntity(_getKey(entity, component), entity);
        }

        void onEntityRemoved(IGroup<TEntity> group, TEntity entity, int index, IComponent component)
        {
            removeEntity(_getKey(entity, component), entity);
        }

        protected abstract void clear();

        protected abstract void addEntity(TKey key, TEntity entity);

        protected abstract void removeEntity(TKey key, TEntity entity);

        public override string ToString() => name;
    }
}
