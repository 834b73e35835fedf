/*
 * An event recording that a bundle key was set to a value. Equality is by value over both the key
 * and the value, so matching events compare equal. The visitor hook lets event handlers dispatch
 * on this event without type checks.
 */
using System;
using Talvitec.Meta.Engine.Commons;
using Talvitec.Meta.Engine.Core.Engine.EventSourcing;

namespace Talvitec.Meta.Engine.Core.Engine.Model
{
    public sealed class BundleSetValueEvent : IEvent, IEquatable<BundleSetValueEvent>
    {
        public readonly BundleKey Key;
        public readonly BundleValue Value;

        public BundleSetValueEvent(BundleKey key, BundleValue value)
        {
            Ensure.NotNull(key, nameof(key));
            Ensure.NotNull(value, nameof(value));

            Key = key;
            Value = value;
        }

        /// <summary>
        /// Value equality uses BundleValue's overrides, so setting a key to int 5 equals setting it
        /// to long 5.
        /// </summary>
        public bool Equals(BundleSetValueEvent other) =>
            !(other is null) &&
            (ReferenceEquals(this, other) || Key.Equals(other.Key) && Value.Equals(other.Value));

        public T Accept<T>(IEventVisitor<T> visitor) =>
            visitor.Visit(this);

        public override bool Equals(object obj) =>
            ReferenceEquals(this, obj) ||
            !(!(obj is BundleSetValueEvent other) ||
              !Equals(other));

        public override int GetHashCode()
        {
            unchecked
            {
                // Multiplying the key hash before the XOR keeps swapped key and value hashes
                // apart, and unchecked lets the product wrap instead of throwing.
                return (Key.GetHashCode() * 397) ^ Value.GetHashCode();
            }
        }

        public static bool operator ==(BundleSetValueEvent left, BundleSetValueEvent right) =>
            Equals(left, right);

        public static bool operator !=(BundleSetValueEvent left, BundleSetValueEvent right) =>
            !Equals(left, right);


        public override string ToString() =>
            $"set_value(key={Key},value={Value})";
    }
}
