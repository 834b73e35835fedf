/*
 * Presents an Entitas group as an enumerable laid out as a sparse set: a dictionary maps each
 * entity to its slot in a dense array, so adds append and removals swap the last entry into the
 * freed slot. Group add and remove notifications are not applied at once. They are queued as
 * actions and replayed in arrival order by Flush, which runs when an enumeration starts and when
 * it is disposed. The set seen during a foreach therefore stays fixed while the group changes, and
 * entities removed mid-loop are still yielded. The object is its own enumerator, so only one
 * enumeration can be in progress at a time. Close unsubscribes from the group.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.Collections;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs
{
    public class SparseGroup<TEntity> : IEnumerator<TEntity>, IEnumerable<TEntity> where TEntity : class, IEntity
    {
        /// <summary>
        /// Dense storage starts at 100 slots and doubles when full: 100, then 200, then 400.
        /// </summary>
        private const int InitialDenseCapacity = 100;

        private enum GroupAction
        {
            Add, Remove
        }

        private struct EntityAction
        {
            public TEntity entity;
            public GroupAction action;
        }

        private readonly IGroup<TEntity> _group;
        /// <summary>
        /// Maps each member to its dense index. Its Count is also the number of live dense slots,
        /// which are always 0 to Count-1.
        /// </summary>
        private readonly Dictionary<TEntity, int> _sparse = new Dictionary<TEntity, int>();
        private readonly CollectionOfStructs<EntityAction> _actions = new CollectionOfStructs<EntityAction>();

        private TEntity[] _dense = new TEntity[InitialDenseCapacity];

        public SparseGroup(IGroup<TEntity> group)
        {
            _group = group;
            // Existing members are queued like any other add and only enter the arrays at the
            // first flush.
            foreach (var entity in _group.GetEntities())
            {
                OnAdd(_group, entity, 0, null);
            }
            _group.OnEntityAdded += OnAdd;
            _group.OnEntityRemoved += OnRemove;
        }

        public void Close()
        {
            _group.OnEntityAdded -= OnAdd;
            _group.OnEntityRemoved -= OnRemove;
        }

        public void Dispose()
        {
            Flush();
        }

        private int _iterIndex;
        private int _iterCount;
        private TEntity _iterCurrent;

        public bool MoveNext()
        {
            if (_iterIndex >= _iterCount)
            {
                _iterCurrent = default;
                return false;
            }

            _iterCurrent = _dense[_iterIndex];
            _iterIndex++;

            return true;
        }

        public void Reset()
        {
            Flush();
            _iterIndex = 0;
            // The count is read after flushing, so it covers exactly the current members.
            _iterCount = _sparse.Count;
            _iterCurrent = default;
        }

        object IEnumerator.Current => Current;
        public TEntity Current => _iterCurrent;

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        public IEnumerator<TEntity> GetEnumerator()
        {
            Reset();
            // Returns this same object, which is why starting a second enumeration resets the
            // cursor of one already running.
            return this;
        }

        private void Flush()
        {
            if (_actions.count == 0)
            {
                return;
            }
            // Replaying in order means an add followed by a remove of the same entity before a
            // flush leaves it absent.
            for (int i = 0, c = _actions.count; i < c; i++)
            {
                ref var entry = ref _actions.Get(i);

                if (entry.action == GroupAction.Add)
                {
                    Add(ref entry);
                }
                else
                {
                    Remove(ref entry);
                }

            }
            _actions.Clear();
        }

        private void Add(ref EntityAction action)
        {
            // The next free slot is the current member count. The array is grown before the write
            // so that slot always exists.
            int index = _sparse.Count;

            if (index == _dense.Length)
            {
                Array.Resize(ref _dense, _dense.Length * 2);
            }


            var entity = action.entity;
            // A duplicate add is ignored and the entity keeps its existing slot.
            if (_sparse.TryAdd(entity, index))
            {
                _dense[index] = entity;
            }
        }

        private void Remove(ref EntityAction action)
        {
            // Removing an entity that is not present throws, which leaves Flush before its queue
            // is cleared.
            if (!_sparse.Remove(action.entity, out int index))
            {
                ThrowEntityNotPresentInGroup();
                return;
            }

            // After the removal, Count equals the old last index. Example: with A, B, C in slots
            // 0, 1, 2, removing A frees slot 0 and lastIndex is 2, so C moves to slot 0 and its
            // map entry becomes 0. Member order is not kept.
            int lastIndex = _sparse.Count;

            if (lastIndex != index)
            {
                var move = _dense[lastIndex];
                _dense[index] = move;
                _sparse[move] = index;
            }

            // Clears the vacated tail slot so the array holds no reference to a departed entity.
            _dense[lastIndex] = default;
        }

        /// <summary>
        /// Matches the group event signature; the group's index and component arguments are not
        /// used.
        /// </summary>
        private void OnAdd(IGroup<TEntity> group, TEntity entity, int index, IComponent component)
        {
            ref var action = ref _actions.Add();

            action.entity = entity;
            action.action = GroupAction.Add;
        }

        private void OnRemove(IGroup<TEntity> group, TEntity entity, int index, IComponent component)
        {
            ref var action = ref _actions.Add();

            action.entity = entity;
            action.action = GroupAction.Remove;
        }

        private static void ThrowEntityNotPresentInGroup()
        {
            throw new InvalidOperationException("Removed entity not present in group");
        }
    }
}
