/*
 * An event recording that a bundle key was removed. Events compare by key only, and the visitor
 * hook lets handlers dispatch on the event.
 */
using System;
using Talvitec.Meta.Engine.Commons;
using Talvitec.Meta.Engine.Core.Engine.EventSourcing;

namespace Talvitec.Meta.Engine.Core.Engine.Model
{
    public class BundleValueRemovedEvent : IEvent, IEquatable<BundleValueRemovedEvent>
    {
        public readonly BundleKey Key;

        public BundleValueRemovedEvent(BundleKey key)
        {
            // The value returned by Ensure.NotNull is what gets stored.
            Key = Ensure.NotNull(key, nameof(key));
        }

        public bool Equals(BundleValueRemovedEvent other) =>
            !(other is null) && (ReferenceEquals(this, other) || Key.Equals(other.Key));

        public T Accept<T>(IEventVisitor<T> visitor) =>
            visitor.Visit(this);

        public override bool Equals(object obj)
        {
            if (obj is null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            // Requires the exact runtime type, so through this overload a derived-class instance
            // never equals a base instance, even with the same key.
            if (obj.GetType() != this.GetType())
                return false;
            return Equals((BundleValueRemovedEvent)obj);
        }

        /// <summary>
        /// Consistent with Equals, which looks only at Key.
        /// </summary>
        public override int GetHashCode() =>
            Key.GetHashCode();

        public static bool operator ==(BundleValueRemovedEvent left, BundleValueRemovedEvent right) =>
            Equals(left, right);

        public static bool operator !=(BundleValueRemovedEvent left, BundleValueRemovedEvent right) =>
            !Equals(left, right);

        public override string ToString() =>
            $"remove_value(key={Key})";
    }
}
