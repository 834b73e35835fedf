using System;

namespace Talvitec.Meta.Engine.Api.Protocol
{
    /// <summary>
    /// Id that pairs a reply with its request; the first 4 bytes of every message.
    /// </summary>
    public readonly struct RequestId : IEquatable<RequestId>
    {
        public readonly int Value;

        public RequestId(int value)
        {
            Value = value;
        }

        public bool Equals(RequestId other) => Value == other.Value;
        public override bool Equals(object obj) => obj is RequestId other && Equals(other);
        public override int GetHashCode() => Value;
        public override string ToString() => Value.ToString();

        public static bool operator ==(RequestId left, RequestId right) => left.Equals(right);
        public static bool operator !=(RequestId left, RequestId right) => !left.Equals(right);
    }
}
