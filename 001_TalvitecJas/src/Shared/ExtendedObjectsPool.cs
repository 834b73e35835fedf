/*
 * Keeps an unbounded stack of reusable objects: Lease pops the most recently returned one or gives
 * null when empty, and Return always pushes and returns true, so capacity only sizes the stack at
 * start.
 */
using System.Collections.Generic;

namespace Talvitec.Jas.Shared
{
    public sealed class ExtendedObjectsPool<T>
        where T: class
    {
        public ExtendedObjectsPool(int capacity)
        {
            int count = Ensure.Positive(capacity, nameof(capacity));
            this._objects = new Stack<T>(count);
        }

        public ExtendedObjectsPool()
            : this(1)
        {
        }

        public T Lease()
        {
            return this._objects.Count == 0
                ? null
                : this._objects.Pop();
        }

        public bool Return(T obj)
        {
            this._objects.Push(obj);

            return true;
        }

        private readonly Stack<T> _objects;
    }
}
