/*
 * A growable array of structs whose slots can be filled in place by reference; the backing array
 * and count are public for direct access.
 */
using System;

namespace Talvitec.Jas.Shared.Collections
{
	public class CollectionOfStructs<T> where T : struct
	{
		public T[] entries;
		public int count;

		public CollectionOfStructs() : this(1)
		{}

		public CollectionOfStructs(int initialCapacity)
		{
			entries = new T[initialCapacity];
			count = 0;
		}

		public void AddEntry(T entry)
		{
			if (count == entries.Length)
			{
				// Capacity doubles when full, and Math.Max lifts a zero capacity to 1, so sizes go
				// 0, 1, 2, 4.
				Array.Resize(ref entries, Math.Max(1, count << 1));
			}
			entries[count++] = entry;
		}

		public ref T Add()
		{
			if (count == entries.Length)
			{
				Array.Resize(ref entries, Math.Max(1, count << 1));
			}
			// The returned reference points into the current array, and a later resize moves the
			// data to a new array.
			return ref entries[count++];
		}

		public ref T Get(int ix) => ref entries[ix];
		
		public void Clear()
		{
			count = 0;
		}
	}
}
