// Stand-in for Entitas.Group<TEntity>: kept current by its context. Each member is retained by the group
// while it is in it; added/removed events fire after the set has changed, and a replaced component of a
// member fires removed, then added.
using System.Collections.Generic;

namespace Entitas
{
    public class Group<TEntity> : IGroup<TEntity> where TEntity : class, IEntity
    {
        public event GroupChanged<TEntity> OnEntityAdded;
        public event GroupChanged<TEntity> OnEntityRemoved;

        readonly IMatcher<TEntity> _matcher;
        readonly HashSet<TEntity> _entities = new HashSet<TEntity>();

        TEntity[] _entitiesCache;
        TEntity _singleEntityCache;
        string _toStringCache;

        public Group(IMatcher<TEntity> matcher)
        {
            _matcher = matcher;
        }

        public int count => _entities.Count;

        public IMatcher<TEntity> matcher => _matcher;

        public void HandleEntitySilently(TEntity entity)
        {
            if (_matcher.Matches(entity))
            {
                addEntitySilently(entity);
            }
            else
            {
                removeEntitySilently(entity);
            }
        }

        /// <summary>
        /// Updates the membership and returns the event to fire for the change (null for none), so a
        /// context can bring all its groups up to date before any handler runs.
        /// </summary>
        public GroupChanged<TEntity> HandleEntity(TEntity entity)
        {
            return _matcher.Matches(entity)
                ? addEntitySilently(entity) ? OnEntityAdded : null
                : removeEntitySilently(entity) ? OnEntityRemoved : null;
        }

        public void UpdateEntity(TEntity entity, int index, IComponent previousComponent, IComponent newComponent)
        {
            if (_entities.Contains(entity))
            {
                OnEntityRemoved?.Invoke(this, entity, index, previousComponent);
                OnEntityAdded?.Invoke(this, entity, index, newComponent);
            }
        }

        bool addEntitySilently(TEntity entity)
        {
            if (entity.isEnabled && _entities.Add(entity))
            {
                clearCaches();
                entity.Retain(this);
                return true;
            }

            return false;
        }

        bool removeEntitySilently(TEntity entity)
        {
            if (_entities.Remove(entity))
            {
                clearCaches();
                entity.Release(this);
                return true;
            }

            return false;
        }

        void clearCaches()
        {
            _entitiesCache = null;
            _singleEntityCache = null;
            _toStringCache = null;
        }

        public TEntity[] GetEntities()
        {
            if (_entitiesCache == null)
            {
                _entitiesCache = new TEntity[_entities.Count];
                _entities.CopyTo(_entitiesCache);
            }

            return _entitiesCache;
        }

        /// <summary>
        /// Fills the buffer with the members (clearing it first) and returns it.
        /// </summary>
        public List<TEntity> GetEntities(List<TEntity> buffer)
        {
            buffer.Clear();
            buffer.AddRange(_entities);
            return buffer;
        }

        public IEnumerable<TEntity> AsEnumerable() => _entities;

        public HashSet<TEntity>.Enumerator GetEnumerator() => _entities.GetEnumerator();

        /// <summary>
        /// The one member, or null when the group is empty; more than one member is an error.
        /// </summary>
        public TEntity GetSingleEntity()
        {
            if (_singleEntityCache == null)
            {
                var c = _entities.Count;
                if (c == 1)
                {
                    using (var enumerator = _entities.GetEnumerator())
                    {
                        enumerator.MoveNext();
                        _singleEntityCache = enumerator.Current;
                    }
                }
                else if (c == 0)
                {
                    return null;
                }
                else
                {
                    throw new EntitasException("Cannot get the single entity from " + this + "!\nGroup contains " + c + " entities:",
                        string.Join("\n", GetEntities()));
                }
            }

            return _singleEntityCache;
        }

        public override string ToString() => _toStringCache ??= "Group(" + _matcher + ")";
    }
}
