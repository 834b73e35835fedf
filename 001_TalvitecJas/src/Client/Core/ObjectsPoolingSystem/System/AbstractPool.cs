using System.Collections.Generic;
using Talvitec.Jas.Client.Core.ObjectsPoolingSystem.Exceptions;

namespace Talvitec.Jas.Client.Core.ObjectsPoolingSystem.System
{
    /// <summary>
    /// Pool of one item type. An item goes back to the pool when its IPoolable is disposed; with
    /// pooling off it is dropped instead. Init preloads PreloadCount items.
    /// </summary>
    /// <typeparam name="T">type of the pooled items</typeparam>
    public abstract class AbstractPool<T> : IPool where T : class
    {
        private readonly Stack<T> _freeItems = new Stack<T>();
        private readonly Dictionary<IPoolable, T> _items = new Dictionary<IPoolable, T>();
        private readonly HashSet<T> _freeSet = new HashSet<T>();

        public int FreeItemsCount => _freeItems.Count;

        public int TotalCreatedItemsCount { get; private set; }

        public bool NoneAreUsed => _freeItems.Count == _items.Count;

        public PoolSettings Settings { get; private set; }

        public virtual void Init(PoolSettings settings)
        {
            Settings = settings;
            for (var i = 0; i < settings.PreloadCount; i++)
            {
                IPoolable poolable = null;
                var item = CreateItem(ref poolable);
                Release(item);
            }
        }

        public virtual void Uninit()
        {
            foreach (var poolable in _items.Keys)
            {
                poolable.OnDispose -= HandleDispose;
            }

            _items.Clear();
            _freeItems.Clear();
            _freeSet.Clear();
        }

        public T GetItem()
        {
            IPoolable poolable = null;
            return GetItem(ref poolable);
        }

        /// <summary>
        /// A free item is reused, otherwise a new one is made. The item's IPoolable comes back
        /// through poolable and is told to Use.
        /// </summary>
        public T GetItem(ref IPoolable poolable)
        {
            if (Settings == null)
            {
                throw new PoolException(this, "Pool of {0} is not initialized", typeof(T));
            }

            T item;
            if (_freeItems.Count > 0)
            {
                item = _freeItems.Pop();
                _freeSet.Remove(item);
                foreach (var pair in _items)
                {
                    if (ReferenceEquals(pair.Value, item))
                    {
                        poolable = pair.Key;
                        break;
                    }
                }
            }
            else
            {
                item = CreateItem(ref poolable);
            }

            poolable.Use();
            return item;
        }

        protected abstract T CustomCreateItem(ref IPoolable poolable);

        /// <summary>
        /// What happens to an item that comes back to the pool.
        /// </summary>
        protected virtual void DisposeLogic(object item)
        {
        }

        /// <summary>
        /// What happens to an item once, when it is made.
        /// </summary>
        protected virtual void FistInitLogic(object item)
        {
        }

        private T CreateItem(ref IPoolable poolable)
        {
            var item = CustomCreateItem(ref poolable);
            if (poolable == null)
            {
                throw new PoolException(this, "Pool of {0} made an item without IPoolable", typeof(T));
            }

            TotalCreatedItemsCount++;
            _items.Add(poolable, item);
            poolable.OnDispose += HandleDispose;
            FistInitLogic(item);
            return item;
        }

        private void HandleDispose(IPoolable poolable)
        {
            if (!_items.TryGetValue(poolable, out var item) || _freeSet.Contains(item))
            {
                return;
            }

            DisposeLogic(item);
            if (Settings.Pooling)
            {
                Release(item);
            }
            else
            {
                poolable.OnDispose -= HandleDispose;
                _items.Remove(poolable);
            }
        }

        private void Release(T item)
        {
            _freeItems.Push(item);
            _freeSet.Add(item);
        }
    }
}
