/*
 * Integer version number whose ordering, equality and comparison operators all act on Value alone.
 */
using System;

namespace Talvitec.Meta.Engine.Core.Engine.Model
{
    public readonly struct Version : IComparable<Version>
    {
        /// <summary>
        /// default(Version) is version 0.
        /// </summary>
        public readonly int Value;

        public Version(int value)
        {
            Value = value;
        }

        /// <summary>
        /// Example: version 4 gives version 5; the original stays unchanged because the struct is
        /// readonly.
        /// </summary>
        public Version Next()
        {
            return new Version(Value + 1);
        }

        public int CompareTo(Version other)
        {
            return Value.CompareTo(other.Value);
        }

        public bool Equals(Version other)
        {
            return Value == other.Value;
        }

        public override bool Equals(object obj)
        {
            return obj is Version version && Equals(version);
        }

        /// <summary>
        /// The value itself serves as the hash, so equal versions hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return Value;
        }

        public override string ToString()
        {
            return Value.ToString();
        }

        public static bool operator ==(Version x, Version y)
        {
            return x.Value == y.Value;
        }

        public static bool operator !=(Version x, Version y)
        {
            return x.Value != y.Value;
        }

        public static bool operator >(Version x, Version y)
        {
            return x.Value > y.Value;
        }

        public static bool operator <(Version x, Version y)
        {
            return x.Value < y.Value;
        }

        public static bool operator >=(Version x, Version y)
        {
            return x.Value >= y.Value;
        }

        public static bool operator <=(Version x, Version y)
        {
            return x.Value <= y.Value;
        }
    }
}
