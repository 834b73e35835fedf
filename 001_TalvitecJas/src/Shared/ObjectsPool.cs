/*
 * Keeps up to capacity reusable objects, handing them out as Maybe values. It counts every Lease
 * and every Return call. CleanObsolete disposes the pooled objects through the supplied callback
 * only when those counts match and no object has been stored for at least cleanupTimeout. Dispose
 * runs the same callback on whatever is still pooled.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Shared
{
    public sealed class ObjectsPool<T> : IDisposable
    {
        public ObjectsPool(int capacity, TimeSpan cleanupTimeout, Action<T> dispose)
        {
            this._capacity = Ensure.Positive(capacity, nameof(capacity));
            this._objects = new Stack<T>(this._capacity);
            this._cleanupTimeout = cleanupTimeout;
            this._dispose = dispose;
        }

        public bool IsFull => this._objects.Count == this._capacity;

        public Maybe<T> Lease()
        {
            // Counted even when the pool is empty and None comes back, so this tracks calls rather
            // than objects handed out.
            this._leased++;
            return this._objects.Count == 0
                ? Maybe<T>.None
                : Maybe<T>.Some(this._objects.Pop());
        }

        public bool Return(T obj)
        {
            // Counted before the capacity check, so a refused object still balances a lease; the
            // pool neither stores nor disposes an object refused with false.
            this._released++;
            if (this._objects.Count == this._capacity) {
                return false;
            }

            // Only a stored object restarts the idle timer that CleanObsolete measures.
            this._timeFromLastReturn.Restart();
            this._objects.Push(obj);
            return true;
        }

        public bool CleanObsolete()
        {
            if (this._leased != this._released) {
                return false;
            }

            // Example: with a 5 second timeout, a pool whose last stored Return was 3 seconds ago
            // keeps its objects; at 5 seconds or more they are disposed and the timer is reset.
            if (this._timeFromLastReturn.Elapsed < this._cleanupTimeout || this._objects.Count == 0) {
                return false;
            }

            foreach (T obj in this._objects) {
                this._dispose(obj);
            }

            this._objects.Clear();
            this._timeFromLastReturn.Reset();
            return true;
        }

        public void Dispose()
        {
            foreach (T obj in this._objects) {
                this._dispose(obj);
            }

            this._objects.Clear();
        }

        private readonly Stack<T>     _objects;
        private readonly Action<T>    _dispose;
        private readonly Stopwatch    _timeFromLastReturn = new Stopwatch();
        private readonly int          _capacity;
        private readonly TimeSpan     _cleanupTimeout;
        private          int          _leased;
        private          int          _released;
    }
}
