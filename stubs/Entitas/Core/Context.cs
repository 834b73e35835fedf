// Stand-in for Entitas.Context<TEntity>: creates, reuses and destroys entities; keeps its groups current as
// components are added, replaced and removed; holds its entity indices by name. Each entity is retained by
// its context from creation until it is destroyed; a destroyed entity is reused once no owner retains it.
using System;
using System.Collections.Generic;

namespace Entitas
{
    public class Context<TEntity> : IContext<TEntity> where TEntity : class, IEntity
    {
        public event ContextEntityChanged OnEntityCreated;
        public event ContextEntityChanged OnEntityWillBeDestroyed;
        public event ContextEntityChanged OnEntityDestroyed;

        readonly int _totalComponents;
        readonly Stack<IComponent>[] _componentPools;
        readonly ContextInfo _contextInfo;
        readonly Func<IEntity, IAERC> _aercFactory;
        readonly Func<TEntity> _entityFactory;

        readonly HashSet<TEntity> _entities = new HashSet<TEntity>();
        readonly Stack<TEntity> _reusableEntities = new Stack<TEntity>();
        readonly HashSet<TEntity> _retainedEntities = new HashSet<TEntity>();
        readonly Dictionary<IMatcher<TEntity>, IGroup<TEntity>> _groups = new Dictionary<IMatcher<TEntity>, IGroup<TEntity>>();
        readonly List<IGroup<TEntity>>[] _groupsForIndex;
        readonly Dictionary<string, IEntityIndex> _entityIndices = new Dictionary<string, IEntityIndex>();

        readonly int _startCreationIndex;
        int _creationIndex;
        TEntity[] _entitiesCache;

        readonly EntityComponentChanged _cachedEntityChanged;
        readonly EntityComponentReplaced _cachedComponentReplaced;
        readonly EntityEvent _cachedEntityReleased;
        readonly EntityEvent _cachedDestroyEntity;

        public Context(int totalComponents, int startCreationIndex, ContextInfo contextInfo, Func<IEntity, IAERC> aercFactory, Func<TEntity> entityFactory)
        {
            _totalComponents = totalComponents;
            _startCreationIndex = startCreationIndex;

            if (contextInfo != null)
            {
                _contextInfo = contextInfo;
                if (contextInfo.componentNames.Length != totalComponents)
                {
                    throw new EntitasException("Invalid ContextInfo for '" + contextInfo.name + "'!\nExpected " + totalComponents + " componentName(s) but got " + contextInfo.componentNames.Length + ":",
                        string.Join("\n", contextInfo.componentNames));
                }
            }
            else
            {
                _contextInfo = createDefaultContextInfo();
            }

            _aercFactory = aercFactory ?? (entity => new SafeAERC(entity));
            _entityFactory = entityFactory;

            _groupsForIndex = new List<IGroup<TEntity>>[totalComponents];
            _componentPools = new Stack<IComponent>[totalComponents];

            _cachedEntityChanged = updateGroupsComponentAddedOrRemoved;
            _cachedComponentReplaced = updateGroupsComponentReplaced;
            _cachedEntityReleased = onEntityReleased;
            _cachedDestroyEntity = onDestroyEntity;

            ResetCreationIndex();
        }

        ContextInfo createDefaultContextInfo()
        {
            var componentNames = new string[_totalComponents];
            for (int i = 0; i < componentNames.Length; i++)
            {
                componentNames[i] = "Index " + i;
            }

            return new ContextInfo("Unnamed Context", componentNames, null);
        }

        public int totalComponents => _totalComponents;
        public Stack<IComponent>[] componentPools => _componentPools;
        public ContextInfo contextInfo => _contextInfo;
        public int count => _entities.Count;

        public TEntity CreateEntity()
        {
            TEntity entity;
            if (_reusableEntities.Count > 0)
            {
                entity = _reusableEntities.Pop();
                entity.Reactivate(_creationIndex++);
            }
            else
            {
                entity = _entityFactory();
                entity.Initialize(_creationIndex++, _totalComponents, _componentPools, _contextInfo, _aercFactory(entity));
            }

            _entities.Add(entity);
            entity.Retain(this);
            _entitiesCache = null;
            entity.OnComponentAdded += _cachedEntityChanged;
            entity.OnComponentRemoved += _cachedEntityChanged;
            entity.OnComponentReplaced += _cachedComponentReplaced;
            entity.OnEntityReleased += _cachedEntityReleased;
            entity.OnDestroyEntity += _cachedDestroyEntity;

            OnEntityCreated?.Invoke(this, entity);
            return entity;
        }

        public void DestroyAllEntities()
        {
            foreach (var entity in GetEntities())
            {
                entity.Destroy();
            }

            _entities.Clear();

            if (_retainedEntities.Count != 0)
            {
                // This stub throws a plain EntitasException here, where Entitas throws a dedicated
                // subclass of it; a catch of EntitasException still sees both.
                throw new EntitasException("'" + this + "' detected retained entities although all entities got destroyed!",
                    "Did you release all entities? Try calling systems.DeactivateReactiveSystems() before calling context.DestroyAllEntities(). "
                    + _retainedEntities.Count + " entities were not released.");
            }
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
        /// One group per distinct matcher: asking again with an equal matcher returns the same group.
        /// </summary>
        public IGroup<TEntity> GetGroup(IMatcher<TEntity> matcher)
        {
            // Entitas also raises OnGroupCreated when it makes a new group; this stub has no such
            // event and raises nothing.
            if (!_groups.TryGetValue(matcher, out var group))
            {
                group = new Group<TEntity>(matcher);
                foreach (var entity in GetEntities())
                {
                    group.HandleEntitySilently(entity);
                }

                _groups.Add(matcher, group);

                foreach (var index in matcher.indices)
                {
                    (_groupsForIndex[index] ??= new List<IGroup<TEntity>>()).Add(group);
                }

            }

            return group;
        }

        public void AddEntityIndex(IEntityIndex entityIndex)
        {
            if (_entityIndices.ContainsKey(entityIndex.name))
            {
                // Duplicate names here and unknown names in GetEntityIndex throw a plain
                // EntitasException in this stub, where Entitas throws dedicated subclasses.
                throw new EntitasException("Cannot add EntityIndex '" + entityIndex.name + "' to context '" + this + "'!",
                    "An EntityIndex with this name has already been added.");
            }

            _entityIndices.Add(entityIndex.name, entityIndex);
        }

        public IEntityIndex GetEntityIndex(string name)
        {
            if (!_entityIndices.TryGetValue(name, out var entityIndex))
            {
                throw new EntitasException("Cannot get EntityIndex '" + name + "' from context '" + this + "'!",
                    "No EntityIndex with this name has been added.");
            }

            return entityIndex;
        }

        public void ResetCreationIndex()
        {
            _creationIndex = _startCreationIndex;
        }

        public void ClearComponentPools()
        {
            foreach (var componentPool in _componentPools)
            {
                componentPool?.Clear();
            }
        }

        public void Reset()
        {
            DestroyAllEntities();
            ResetCreationIndex();
        }

        public void RemoveAllEventHandlers()
        {
            OnEntityCreated = null;
            OnEntityWillBeDestroyed = null;
            OnEntityDestroyed = null;
        }

        public override string ToString() => _contextInfo.name;

        void updateGroupsComponentAddedOrRemoved(IEntity entity, int index, IComponent component)
        {
            var groups = _groupsForIndex[index];
            if (groups == null)
            {
                return;
            }

            var tEntity = (TEntity)entity;
            var events = new GroupChanged<TEntity>[groups.Count];
            for (int i = 0; i < groups.Count; i++)
            {
                events[i] = groups[i].HandleEntity(tEntity);
            }

            for (int i = 0; i < events.Length; i++)
            {
                events[i]?.Invoke(groups[i], tEntity, index, component);
            }
        }

        void updateGroupsComponentReplaced(IEntity entity, int index, IComponent previousComponent, IComponent newComponent)
        {
            var groups = _groupsForIndex[index];
            if (groups == null)
            {
                return;
            }

            var tEntity = (TEntity)entity;
            foreach (var group in groups.ToArray())
            {
                group.UpdateEntity(tEntity, index, previousComponent, newComponent);
            }
        }

        void onEntityReleased(IEntity entity)
        {
            if (entity.isEnabled)
            {
                // Here too this stub throws a plain EntitasException, where Entitas throws a
                // dedicated subclass; the same holds in onDestroyEntity.
                throw new EntitasException("Cannot release " + entity + "!", "The entity is still enabled: destroy it before releasing it.");
            }

            var tEntity = (TEntity)entity;
            entity.RemoveAllOnEntityReleasedHandlers();
            _retainedEntities.Remove(tEntity);
            _reusableEntities.Push(tEntity);
        }

        void onDestroyEntity(IEntity entity)
        {
            var tEntity = (TEntity)entity;
            if (!_entities.Remove(tEntity))
            {
                throw new EntitasException("'" + this + "' cannot destroy " + tEntity + "!",
                    "The entity does not belong to this context.");
            }

            _entitiesCache = null;
            OnEntityWillBeDestroyed?.Invoke(this, tEntity);

            tEntity.InternalDestroy();

            OnEntityDestroyed?.Invoke(this, tEntity);

            if (tEntity.retainCount == 1)
            {
                // Only the context still holds it: it is free for reuse at once.
                tEntity.OnEntityReleased -= _cachedEntityReleased;
                _reusableEntities.Push(tEntity);
                tEntity.Release(this);
                tEntity.RemoveAllOnEntityReleasedHandlers();
            }
            else
            {
                _retainedEntities.Add(tEntity);
                tEntity.Release(this);
            }
        }
    }
}
