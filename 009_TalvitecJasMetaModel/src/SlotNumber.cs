/*
 * Represents a 1-based slot number paired with its 0-based index, limited to twenty values. The
 * static constructor creates all twenty once and they are handed out from a cache. ValueOf takes a
 * number in 1..20 and FromIndex takes an index in 0..19; both return the cached instance, so equal
 * slots are normally the same object. Equality, hashing and ordering all compare Index.
 */
using System;
using Talvitec.Meta.Engine.Commons;

namespace Talvitec.Jas.Meta.Model
{
    public sealed class SlotNumber : IEquatable<SlotNumber>, IComparable<SlotNumber>
    {
        /// <summary>
        /// Sets the upper bound for both ValueOf (20) and FromIndex (19); changing it changes how
        /// many slots are valid.
        /// </summary>
        private const int CacheCapacity = 20;
        private static readonly SlotNumber[] SlotNumbersCache;
        public static readonly SlotNumber First;

        public readonly int Number;
        public readonly int Index;

        static SlotNumber()
        {
            SlotNumbersCache = new SlotNumber[CacheCapacity];
            for (int i = 0; i < CacheCapacity; i++)
            {
                SlotNumbersCache[i] = new SlotNumber(i);
            }

            // First is the cached instance with Index 0 and Number 1.
            First = SlotNumbersCache[0];
        }

        public static SlotNumber ValueOf(int number)
        {
            Ensure.That(number > 0, "Slot number should be greater then 0.");
            Ensure.That(number <= CacheCapacity, "Slot number is to large.");

            // Number 1 maps to SlotNumbersCache[0], and Number 20 maps to [19].
            return SlotNumbersCache[number - 1];
        }

        public static SlotNumber FromIndex(int index)
        {
            Ensure.That(index >= 0, "Slot index should be greater or equals zero.");
            Ensure.That(index < CacheCapacity, "Slot index is to large.");

            return SlotNumbersCache[index];
        }

        private SlotNumber(int index)
        {
            Index = index;
            Number = index + 1;
        }

        /// <summary>
        /// Slot 20 has no successor, because ValueOf(21) fails its upper-bound check.
        /// </summary>
        public SlotNumber Next()
        {
            return ValueOf(Number + 1);
        }

        public int CompareTo(SlotNumber other)
        {
            if (ReferenceEquals(this, other))
            {
                return 0;
            }

            if (ReferenceEquals(null, other))
            {
                // A null other sorts before any slot.
                return 1;
            }

            return Index.CompareTo(other.Index);
        }

        public bool Equals(SlotNumber other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return Index == other.Index;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            return obj is SlotNumber other && Equals(other);
        }

        public override int GetHashCode()
        {
            return Index;
        }

        public static bool operator ==(SlotNumber left, SlotNumber right)
        {
            // The static object.Equals handles null on either side before calling the overridden
            // Equals, so null == null is true.
            return Equals(left, right);
        }

        public static bool operator !=(SlotNumber left, SlotNumber right)
        {
            return !Equals(left, right);
        }

        public static bool operator <(SlotNumber left, SlotNumber right)
        {
            return left.Index < right.Index;
        }

        public static bool operator <=(SlotNumber left, SlotNumber right)
        {
            return left.Index <= right.Index;
        }

        public static bool operator >(SlotNumber left, SlotNumber right)
        {
            return left.Index > right.Index;
        }

        public static bool operator >=(SlotNumber left, SlotNumber right)
        {
            return left.Index >= right.Index;
        }

        /// <summary>
        /// Prints the 0-based Index, not Number: ValueOf(3) prints "2".
        /// </summary>
        public override string ToString()
        {
            return Index.ToString();
        }
    }
}
