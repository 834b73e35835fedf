/*
 * Gives each thread its own lazily created pool of T with capacity 32. The field is ThreadStatic,
 * so the null check runs per thread and each thread builds its own pool on first use.
 */
using System;

namespace Talvitec.Jas.Shared
{
    public static class CurrentThreadObjectsPool<T> where T : class
    {
        private const int ObjectPoolCapacity = 32;

        [ThreadStatic] private static ObjectsPool<T> _objectsPool;
        
        public static ObjectsPool<T> Get()
        {
            var objectsPool = _objectsPool;
            if (objectsPool == null)
            {
                objectsPool = new ObjectsPool<T>(ObjectPoolCapacity, TimeSpan.MaxValue, _ => {});
                _objectsPool = objectsPool;
            }

            return objectsPool;
        }
    }
}
