// Stand-in for Entitas.PrimaryEntityIndex<TEntity, TKey>: maps a key to the one entity that carries it;
// a second entity with a key already taken is an error.
using System;
using System.Collections.Generic;

namespace Entitas
{
    public class PrimaryEntityIndex<TEntity, TKey> : AbstractEntityIndex<TEntity, TKey> where TEntity : class, IEntity
    {
        readonly Dictionary<TKey, TEntity> _index = new Dictionary<TKey, TEntity>();

        public PrimaryEntityIndex(string name, IGroup<TEntity> group, Func<TEntity, IComponent, TKey> getKey)
            : base(name, group, getKey)
        {
            Activate();
        }

        public override void Activate()
        {
            base.Activate();
            indexEntities(_group);
        }

        /// <summary>
        /// The entity that carries the key, or null.
        /// </summary>
        public TEntity GetEntity(TKey key)
        {
            _index.TryGetValue(key, out var entity);
            return entity;
        }

        protected override void clear()
        {
            foreach (var entity in _index.Values)
            {
                entity.Release(this);
            }

            _index.Clear();
        }

        protected override void addEntity(TKey key, TEntity entity)
        {
            if (_index.ContainsKey(key))
            {
                throw new EntitasException("Entity for key '" + key + "' already exists!",
                    "Only one entity for a primary key is allowed.");
            }

            _index.Add(key, entity);
            entity.Retain(this);
        }

        protected override void removeEntity(TKey key, TEntity entity)
        {
            if (_index.TryGetValue(key, out var indexed) && indexed == entity)
            {
                _index.Remove(key);
                entity.Release(this);
            }
        }
    }
}
