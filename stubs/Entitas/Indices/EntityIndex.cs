// Stand-in for Entitas.EntityIndex<TEntity, TKey>: maps a key to the set of entities that carry it.
using System;
using System.Collections.Generic;

namespace Entitas
{
    public class EntityIndex<TEntity, TKey> : AbstractEntityIndex<TEntity, TKey> where TEntity : class, IEntity
    {
        readonly Dictionary<TKey, HashSet<TEntity>> _index = new Dictionary<TKey, HashSet<TEntity>>();

        public EntityIndex(string name, IGroup<TEntity> group, Func<TEntity, IComponent, TKey> getKey)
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
        /// The live set for the key (empty when no entity carries it); never null.
        /// </summary>
        public HashSet<TEntity> GetEntities(TKey key)
        {
            if (!_index.TryGetValue(key, out var entities))
            {
                entities = new HashSet<TEntity>();
                _index.Add(key, entities);
            }

            return entities;
        }

        protected override void clear()
        {
            foreach (var entities in _index.Values)
            {
                foreach (var entity in entities)
                {
                    entity.Release(this);
                }
            }

            _index.Clear();
        }

        protected override void addEntity(TKey key, TEntity entity)
        {
            GetEntities(key).Add(entity);
            // The entity is retained on every call here, even when the key's set already held it.
            // Entitas skips the retain when the entity's SafeAERC already lists this index as an
            // owner.
            entity.Retain(this);
        }

        protected override void removeEntity(TKey key, TEntity entity)
        {
            // Entitas releases whenever this index owns the entity, whatever Remove returns.
            if (GetEntities(key).Remove(entity))
            {
                entity.Release(this);
            }
        }
    }
}
