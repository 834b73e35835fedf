/*
 * Pairs a value with a Version. Ordering and HasSameVersionAs look only at the version, while
 * equality requires both the value and the version to match.
 */
using System;
using System.Collections.Generic;

namespace Talvitec.Meta.Engine.Core.Engine.Model
{
    public readonly struct Versioned<T> : IComparable<Versioned<T>>
    {
        public readonly T Value;
        public readonly Version Version;

        public Versioned(T value, Version version)
        {
            Value = value;
            Version = version;
        }

        public Versioned<T> NextWith(T value)
        {
            // Example: a value at version 4 gives the new value at version 5.
            return new Versioned<T>(value, Version.Next());
        }

        public bool HasSameVersionAs(Versioned<T> other)
        {
            return Version == other.Version;
        }

        /// <summary>
        /// Two instances can compare as 0 and still be unequal when their values differ.
        /// </summary>
        public int CompareTo(Versioned<T> other)
        {
            return Version.CompareTo(other.Version);
        }

        public bool Equals(Versioned<T> other)
        {
            return EqualityComparer<T>.Default.Equals(Value, other.Value) && Version.Equals(other.Version);
        }

        public override bool Equals(object obj)
        {
            return obj is Versioned<T> versioned && Equals(versioned);
        }

        public override int GetHashCode()
        {
            // unchecked lets the multiplication by 397 overflow instead of throwing in a checked
            // build.
            unchecked
            {
                return (EqualityComparer<T>.Default.GetHashCode(Value) * 397) ^ Version.GetHashCode();
            }
        }
    }
}
