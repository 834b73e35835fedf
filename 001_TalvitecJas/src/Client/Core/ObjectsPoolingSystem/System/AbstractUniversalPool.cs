using System;
using System.Collections.Generic;
using Talvitec.Jas.Client.Core.ObjectsPoolingSystem.DefaultImplementation.UnityObjectsPool;

namespace Talvitec.Jas.Client.Core.ObjectsPoolingSystem.System
{
    /// <summary>
    /// Counts 1, 2, and so on up to int.MaxValue. It then wraps to int.MinValue + 1, because the
    /// increment follows the reset. There is no locking.
    /// </summary>
    public static class PoolIdGenerator
    {
        private static int _counter;

        public static int GetId()
        {
            if (_counter == int.MaxValue)
            {
                _counter = int.MinValue;
            }

            _counter++;
            return _counter;
        }
    }
    /// <summary>
    /// Simple pool with <see cref="PoolSettings"/> specified interface. Store pools for the specified components.
    /// </summary>
    /// <typeparam name="TPoolSettings">specified <see cref="PoolSettings"/> type which will be used for all new inner pool instances</typeparam>
    public abstract class AbstractUniversalPool<TPoolSettings> : IUniversalPool where TPoolSettings : PoolSettings
    {
        private readonly TPoolSettings _settings;
        private readonly PoolManager _manager;


        private readonly Dictionary<Type, IPool> _componentsPools = new Dictionary<Type, IPool>();


        protected AbstractUniversalPool(PoolManager manager, TPoolSettings settings)
        {
            _manager = manager;
            _settings = settings;
        }


        /// <summary>
        /// Get IPoolable component of the specified type
        /// </summary>
        /// <param name="poolable">item of which pool will add this element</param>
        /// <typeparam name="T">type of the component type (should be successor of IPoolable)</typeparam>
        /// <returns>IPoolable item</returns>
        public T GetItem<T>(ref IPoolable poolable) where T : class, IPoolable, new()
        {

            var type = typeof(T);
            // One inner pool is created lazily for each requested type, and all of them share the
            // same _settings.
            if (_componentsPools.ContainsKey(type) == false)
            {
                // The id joins this pool's hash code and the counter, for example "12345_7".
                var poolId = $"{GetHashCode()}_{PoolIdGenerator.GetId()}";
                var pool = GetNewPool<T>(_manager, _settings, poolId);
                _componentsPools.Add(type, pool);
            }

            // GetNewPool must return an AbstractPool<T>, or this cast throws InvalidCastException.
            return ((AbstractPool<T>) _componentsPools[type]).GetItem(ref poolable);
        }

        /// <summary>
        /// Get IPoolable component of the specified type
        /// </summary>
        /// <typeparam name="T">type of the component type (should be successor of IPoolable)</typeparam>
        /// <returns>IPoolable item</returns>
        public T GetItem<T>() where T : class, IPoolable, new()
        {
            IPoolable poolable = null;
            return GetItem<T>(ref poolable);
        }

        protected abstract IPool GetNewPool<T>(PoolManager manager, TPoolSettings settings, string newPoolID) where T : class, IPoolable, new();
    }
}
