/*
 * Stores a list inside a key-value bundle. Element i lives under integer key i, and the length
 * lives under the key "len". Two functions supplied by the caller convert elements to and from
 * bundle values on every read and write. A list built over a Bundle reads and writes that same
 * bundle, so anyone else holding the bundle sees its changes. A list built over a BundleSnapshot
 * can only read, and every mutator throws. Count is read from the bundle again on each call, and
 * searches and enumeration go through the indexer and the converter each time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talvitec.Meta.Engine.Commons;

// ReSharper disable RedundantOverriddenMember

namespace Talvitec.Meta.Engine.Core.Engine.Model
{
    public sealed class BundleList<T> : IList<T>, IReadOnlyList<T> where T : IEquatable<T>
    {
        private readonly IBundleValueProvider _read;
        private readonly Bundle _write;
        private readonly Func<T, BundleValue> _t2B;
        private readonly Func<BundleValue, T> _b2T;
        /// <summary>
        /// A missing "len" entry counts as an empty list, so a fresh bundle needs no setup before
        /// use.
        /// </summary>
        private static readonly BundleKey CountKey = BundleKey.ValueOf("len");

        public BundleList(Func<T, BundleValue> t2B, Func<BundleValue, T> b2T)
            : this(new Bundle(), t2B, b2T)
        {
        }

        public BundleList(Bundle bundle, Func<T, BundleValue> t2B, Func<BundleValue, T> b2T)
        {
            _write = bundle;
            _read = bundle;
            _t2B = t2B;
            _b2T = b2T;
        }

        public BundleList(BundleSnapshot bundle, Func<T, BundleValue> t2B, Func<BundleValue, T> b2T)
        {
            _write = null;
            _read = bundle;
            _t2B = t2B;
            _b2T = b2T;
        }

        public int Count => _read.TryGet(CountKey, out var value) ? value.AsInt() : 0;

        /// <summary>
        /// Decided once at construction: only the Bundle constructor keeps a writer.
        /// </summary>
        public bool IsReadOnly => _write == null;

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() =>
            GetEnumerator();

        public IEnumerator<T> GetEnumerator()
        {
            // Count is taken once, so items added while enumerating are not yielded.
            var count = Count;
            for (var i = 0; i < count; i++)
                yield return this[i];
        }

        public void Add(T item)
        {            
            EnsureNotReadonly();
            var size = Count;
            // The element is written before the length grows. For example, with 3 items the new
            // one goes to key 3 and "len" becomes 4.
            _write.Set(size, _t2B(item));
            _write.Set(CountKey, size + 1);
        }

        public void Clear()
        {
            EnsureNotReadonly();
            // Only the length is reset. The old element entries stay in the bundle, but every read
            // checks Count, so they are out of range.
            _write.Set(CountKey, 0);
        }

        public bool Contains(T item) =>
            Enumerable.Contains(this, item);

        public void CopyTo(T[] array, int arrayIndex)
        {
            var size = Count;
            var arrayLen = array.Length;
            // Copying stops at the end of the destination array. For example, 5 items copied into
            // a 3-slot array at index 1 fill only slots 1 and 2.
            for (var i = 0; i < size && arrayIndex + i < arrayLen; i++)
                array[arrayIndex + i] = this[i];
        }

        public bool Remove(T item)
        {
            EnsureNotReadonly();
            var size = Count;
            var index = 0;

            while (index < size)
            {
                // Compares the converted element using the element's own IEquatable Equals.
                if (this[index].Equals(item))
                    break;
                index++;
            }

            if (index == size)
                return false;

            RemoveAt(index);
            return true;
        }

        public int IndexOf(T item)
        {
            var size = Count;
            for (var i = 0; i < size; i++)
            {
                if (this[i].Equals(item))
                    return i;
            }

            return -1;
        }

        public void Insert(int index, T item)
        {
            throw new NotSupportedException();
        }

        public void RemoveAt(int index)
        {
            EnsureNotReadonly();
            EnsureIndexInRange(index);

            var size = Count;
            // Shifts each later entry down one key, copying raw bundle values with no conversion.
            // For example, removing index 1 of [a,b,c] copies c to key 1, and then "len" drops to
            // 2.
            for (var i = index + 1; i < size; i++)
            {
                _write.Set(i - 1, _write[i]);
            }
            
            _write.Set(CountKey, size - 1);
        }

        public T this[int index]
        {
            get
            {
                EnsureIndexInRange(index);
                return _b2T(BundleValueProviderCompanion.Get(_read, index));
            }
            set
            {
                EnsureNotReadonly();
                EnsureIndexInRange(index);
                _write.Set(index, _t2B(value));
            }
        }

        /// <summary>
        /// Hands out the writable backing bundle, so the list can be stored as a value inside
        /// another bundle.
        /// </summary>
        public static implicit operator BundleValue(BundleList<T> bundleList) => bundleList._write;

        private void EnsureIndexInRange(int index)
        {
            // Compares against the live Count, so an index becomes invalid as soon as the list
            // shrinks.
            if (index >= Count)
                throw new IndexOutOfRangeException();
        }

        private void EnsureNotReadonly()
        {
            if (_write == null)
                throw new MetaEngineException((GetType().Name) + " is readonly");
        }
    }
}
