/*
 * Wraps a version string with value equality: two versions are equal when their strings are equal
 * by ordinal comparison. A default instance holds null, hashes to 0, and equals only other
 * null-valued versions.
 */
using System;

namespace Talvitec.Jas.Shared
{
    public struct ClientVersion : IEquatable<ClientVersion>
    {
        public readonly string Value;

        public ClientVersion(string value)
        {
            Value = value;
        }

        public bool Equals(ClientVersion other)
        {
            return Value == other.Value;
        }

        public override bool Equals(object obj)
        {
            return obj is ClientVersion other && Equals(other);
        }

        public override int GetHashCode()
        {
            return Value != null ? Value.GetHashCode() : 0;
        }
        
        public static bool operator==(ClientVersion left, ClientVersion right) => left.Equals(right);
        public static bool operator!=(ClientVersion left, ClientVersion right) => !left.Equals(right);
    }
}
