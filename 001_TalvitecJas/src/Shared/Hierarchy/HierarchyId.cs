/*
 * Interned, lower-cased identifier. ValueOf returns one shared instance per input string from a
 * static concurrent cache, and equality compares the lower-cased names.
 */
using System;
using System.Collections.Concurrent;

namespace Talvitec.Jas.Shared.Hierarchy
{
	public sealed class HierarchyId : IEquatable<HierarchyId>
	{
		private static readonly ConcurrentDictionary<string, HierarchyId> IdsByName
			= new ConcurrentDictionary<string, HierarchyId>();

		public readonly string Name;

		public static HierarchyId ValueOf(string idName)
		{
			if (IdsByName.TryGetValue(idName, out HierarchyId id))
			{
				return id;
			}

			// If two threads race, either TryAdd may win; reading back from the dictionary gives
			// every caller the stored instance.
			id = new HierarchyId(idName);
			IdsByName.TryAdd(idName, id);

			return IdsByName[idName];
		}

		private HierarchyId(string name)
		{
			// Lower-casing makes "Foo" and "foo" equal even though the cache stores them under
			// separate keys.
			Name = name.ToLower();
		}

		public override string ToString()
		{
			return Name;
		}

		public bool Equals(HierarchyId other)
		{
			if (other is null)
			{
				return false;
			}

			if (ReferenceEquals(this, other))
			{
				return true;
			}

			return Name == other.Name;
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(this, obj))
			{
				return true;
			}

			if (!(obj is HierarchyId other))
			{
				return false;
			}

			return Equals(other);
		}

		public override int GetHashCode()
		{
			return Name.GetHashCode();
		}

		public static bool operator ==(HierarchyId left, HierarchyId right)
		{
			// Static object.Equals handles null on either side before it calls the override.
			return Equals(left, right);
		}

		public static bool operator !=(HierarchyId left, HierarchyId right)
		{
			return !Equals(left, right);
		}
	}
}
