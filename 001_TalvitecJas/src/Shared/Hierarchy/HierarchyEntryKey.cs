/*
 * Value key pairing a hierarchy id with a node tag; two keys are equal only when both parts are
 * equal.
 */
using System;

namespace Talvitec.Jas.Shared.Hierarchy
{
	public readonly struct HierarchyEntryKey : IEquatable<HierarchyEntryKey>
	{
		public readonly HierarchyId Id;
		public readonly HierarchyNodeTag NodeTag;

		public HierarchyEntryKey(HierarchyId id, HierarchyNodeTag tag)
		{
			Id = id;
			NodeTag = tag;
		}

		public bool Equals(HierarchyEntryKey other)
		{
			return Id.Equals(other.Id) && NodeTag == other.NodeTag;
		}

		public override bool Equals(object obj)
		{
			return obj is HierarchyEntryKey other && Equals(other);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				// Multiplying by 397 before the XOR separates keys whose part hashes are swapped,
				// and unchecked lets the product wrap.
				return (Id.GetHashCode() * 397) ^ NodeTag.GetHashCode();
			}
		}

		public static bool operator ==(HierarchyEntryKey left, HierarchyEntryKey right)
		{
			return left.Equals(right);
		}

		public static bool operator !=(HierarchyEntryKey left, HierarchyEntryKey right)
		{
			return !left.Equals(right);
		}
	}
}
