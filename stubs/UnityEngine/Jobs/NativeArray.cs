// Stand-in for Unity.Collections.NativeArray<T>: a fixed-length array, here backed by a managed array; using it after
// Dispose throws, as Unity's safety checks do.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Unity.Collections
{
    /// <summary>
    /// A managed array that ignores the allocator and options, so Allocator.Invalid is accepted
    /// here, while Unity's constructor throws for it.
    /// </summary>
    public struct NativeArray<T> : IDisposable, IEnumerable<T> where T : struct
    {
        private T[] m_Buffer;

        public NativeArray(int length, Allocator allocator, NativeArrayOptions options = NativeArrayOptions.ClearMemory)
        {
            if (length < 0) throw new ArgumentOutOfRangeException(nameof(length), "Length must be >= 0");
            m_Buffer = new T[length];
        }

        public NativeArray(T[] array, Allocator allocator)
        {
            m_Buffer = (T[])array.Clone();
        }

        public int Length => Buffer.Length;

        private T[] Buffer => m_Buffer ?? throw new ObjectDisposedException("The NativeArray has been deallocated");

        public T this[int index]
        {
            get => Buffer[index];
            set => Buffer[index] = value;
        }

        /// <summary>
        /// Clears only this struct copy's buffer, so other copies of the same array keep working,
        /// while Unity's shared safety handle makes every copy throw after Dispose.
        /// </summary>
        public void Dispose() => m_Buffer = null;

        public T[] ToArray() => (T[])Buffer.Clone();

        public void CopyFrom(T[] array) => Array.Copy(array, Buffer, Length);

        public void CopyTo(T[] array) => Array.Copy(Buffer, array, Length);

        public static void Copy(NativeArray<T> src, NativeArray<T> dst, int length) => Array.Copy(src.Buffer, dst.Buffer, length);

        public static void Copy(NativeArray<T> src, NativeArray<T> dst) => Array.Copy(src.Buffer, dst.Buffer, src.Length);

        public static void Copy(T[] src, NativeArray<T> dst, int length) => Array.Copy(src, dst.Buffer, length);

        public Enumerator GetEnumerator() => new Enumerator(Buffer);

        IEnumerator<T> IEnumerable<T>.GetEnumerator() => GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public struct Enumerator : IEnumerator<T>
        {
            private readonly T[] m_Array;
            private int m_Index;

            internal Enumerator(T[] array)
            {
                m_Array = array;
                m_Index = -1;
            }

            public T Current => m_Array[m_Index];

            object IEnumerator.Current => Current;

            public bool MoveNext() => ++m_Index < m_Array.Length;

            public void Reset() => m_Index = -1;

            public void Dispose() { }
        }
    }
}
