/*
 * A tagged value for bundle entries: an abstract base with one nested sealed subclass per
 * supported type. Values are created through implicit conversions from int, long, double, string,
 * bool, DateTime, TimeSpan, Bundle, BundleSnapshot, Tag, BlueprintId and ItemId. Each TryGetAs
 * method fails by default, and a subclass overrides only the readers it can answer. Numeric values
 * therefore read across int, long and double, and a live bundle also reads as a snapshot. Each As
 * method wraps its TryGetAs method and throws BadUnderlyingTypeException, naming the stored and
 * requested types, when the read fails.
 */
using System;
using Talvitec.Meta.Engine.Commons;

namespace Talvitec.Meta.Engine.Core.Engine.Model
{
    public abstract class BundleValue
    {
        /// <summary>
        /// Set by GenericValue to typeof(T) of the stored value, and reported in type-mismatch
        /// errors.
        /// </summary>
        public readonly Type UnderlyingType;

        /// <summary>
        /// Private, so only the nested classes can derive from it, which keeps the set of value
        /// kinds closed.
        /// </summary>
        private BundleValue(Type underlyingType)
        {
            UnderlyingType = underlyingType;
        }

        /// <summary>
        /// Double dispatch for IBundleValueVisitor: each subclass calls the Visit overload for its
        /// own type.
        /// </summary>
        internal abstract T Accept<T>(IBundleValueVisitor<T> visitor);

        /// <summary>
        /// The default for every TryGetAs method sets the output to the type's default and returns
        /// false. A subclass overrides only the readers it supports.
        /// </summary>
        public virtual bool TryGetAsInt(out int value)
        {
            value = 0;
            return false;
        }

        public virtual bool TryGetAsLong(out long value)
        {
            value = 0L;
            return false;
        }

        public virtual bool TryGetAsDouble(out double value)
        {
            value = 0d;
            return false;
        }

        public virtual bool TryGetAsString(out string value)
        {
            value = null;
            return false;
        }

        public virtual bool TryGetAsBool(out bool value)
        {
            value = false;
            return false;
        }

        public virtual bool TryGetAsDateTime(out DateTime value)
        {
            value = DateTime.MinValue;
            return false;
        }

        public virtual bool TryGetAsTimeSpan(out TimeSpan value)
        {
            value = TimeSpan.Zero;
            return false;
        }

        public virtual bool TryGetAsBundle(out Bundle value)
        {
            value = null;
            return false;
        }

        public virtual bool TryGetAsBundleSnapshot(out BundleSnapshot value)
        {
            value = null;
            return false;
        }

        public virtual bool TryGetAsTag(out Tag value)
        {
            value = null;
            return false;
        }
        
        public virtual bool TryGetAsBlueprintId(out BlueprintId value)
        {
            value = null;
            return false;
        }

        public virtual bool TryGetAsItemId(out ItemId value)
        {
            value = null;
            return false;
        }

        /// <summary>
        /// For example, a DoubleValue 2.9 returns 2, while a StringValue throws with string as the
        /// stored type and int as the requested one.
        /// </summary>
        public int AsInt()
        {
            return TryGetAsInt(out var result) ? result : BadUnderlyingType<int>();
        }

        public long AsLong()
        {
            return TryGetAsLong(out var result) ? result : BadUnderlyingType<long>();
        }        
        
        public double AsDouble()
        {
            return TryGetAsDouble(out var result) ? result : BadUnderlyingType<double>();
        }

        public string AsString()
        {
            return TryGetAsString(out var result) ? result : BadUnderlyingType<string>();
        }

        public bool AsBool()
        {
            return TryGetAsBool(out var result) ? result : BadUnderlyingType<bool>();
        }

        public DateTime AsDateTime()
        {
            return TryGetAsDateTime(out var result) ? result : BadUnderlyingType<DateTime>();
        }

        public TimeSpan AsTimeSpan()
        {
            return TryGetAsTimeSpan(out var result) ? result : BadUnderlyingType<TimeSpan>();
        }

        public Bundle AsBundle()
        {
            return TryGetAsBundle(out var result) ? result : BadUnderlyingType<Bundle>();
        }

        public BundleSnapshot AsBundleSnapshot()
        {
            return TryGetAsBundleSnapshot(out var result) ? result : BadUnderlyingType<BundleSnapshot>();
        }

        public BlueprintId AsBlueprintId()
        {
            return TryGetAsBlueprintId(out var result) ? result : BadUnderlyingType<BlueprintId>();
        }

        public ItemId AsItemId()
        {
            return TryGetAsItemId(out var result) ? result : BadUnderlyingType<ItemId>();
        }        
        
        public Tag AsTag()
        {
            return TryGetAsTag(out var result) ? result : BadUnderlyingType<Tag>();
        }

        /// <summary>
        /// Int conversions go through IntValue.Of, so values from -10,000 to 10,000 reuse cached
        /// instances and do not allocate.
        /// </summary>
        public static implicit operator BundleValue(int value) =>
            IntValue.Of(value);

        /// <summary>
        /// Long conversions use LongValue's own cache in the same way. A long therefore stays a
        /// LongValue even when it would fit in an int.
        /// </summary>
        public static implicit operator BundleValue(long value) =>
            LongValue.Of(value);

        public static implicit operator BundleValue(double value) =>
            new DoubleValue(value);

        public static implicit operator BundleValue(string value) =>
            new StringValue(value);

        public static implicit operator BundleValue(bool value) =>
            new BoolValue(value);

        public static implicit operator BundleValue(DateTime value) =>
            new DateTimeValue(value);

        public static implicit operator BundleValue(TimeSpan value) =>
            new TimeSpanValue(value);

        /// <summary>
        /// Wraps the live bundle itself, with no copy taken, so later writes to it are visible
        /// through this value.
        /// </summary>
        public static implicit operator BundleValue(Bundle value) =>
            new BundleAsBundleValue(value);

        public static implicit operator BundleValue(BundleSnapshot value) =>
            new BundleSnapshotAsBundleValue(value);
        
        public static implicit operator BundleValue(Tag value) =>
            new TagValue(value);

        public static implicit operator BundleValue(BlueprintId value) =>
            new BlueprintIdValue(value);

        public static implicit operator BundleValue(ItemId value) =>
            new ItemIdValue(value);
        
        /// <summary>
        /// Declared to return T so that the As methods can use it in a conditional expression. It
        /// only throws.
        /// </summary>
        private T BadUnderlyingType<T>()
        {
            throw new BadUnderlyingTypeException(UnderlyingType, typeof(T));
        }

        /// <summary>
        /// The base for every concrete kind. It stores the value, sets UnderlyingType to typeof(T),
        /// and gives equality and hashing through EqualityComparer&lt;T&gt;.Default. IntValue,
        /// LongValue and DoubleValue replace these with cross-type numeric rules.
        /// </summary>
        internal abstract class GenericValue<T> : BundleValue, IEquatable<GenericValue<T>>
        {
            // ReSharper disable once StaticMemberInGenericType
            private static readonly System.Collections.Generic.EqualityComparer<T> Comparer =
                System.Collections.Generic.EqualityComparer<T>.Default;

            internal readonly T Value;

            protected GenericValue(T value) : base(typeof(T))
            {
                Value = value;
            }

            public bool Equals(GenericValue<T> other) =>
                !(other is null) &&
                (ReferenceEquals(this, other) || Comparer.Equals(Value, other.Value));

            /// <summary>
            /// Only another GenericValue of the same T can match. For example, a BoolValue never
            /// equals a StringValue.
            /// </summary>
            public override bool Equals(object obj) =>
                ReferenceEquals(this, obj) ||
                !(!(obj is GenericValue<T> other) ||
                  !Equals(other));

            public override int GetHashCode() =>
                Comparer.GetHashCode(Value);

            public static bool operator ==(GenericValue<T> left, GenericValue<T> right) =>
                Equals(left, right);

            public static bool operator !=(GenericValue<T> left, GenericValue<T> right) =>
                !Equals(left, right);

            public override string ToString() => Value.ToString();
        }

        /// <summary>
        /// The int kind. It reads as int, long and double, and it reuses instances for values in
        /// [-10,000, 10,000].
        /// </summary>
        internal sealed class IntValue : GenericValue<int>
        {
            private static readonly int Hi;
            private static readonly int Lo;
            private static readonly IntValue[] Cache;

            /// <summary>
            /// Builds 20,001 shared instances once: -10,000 sits at index 0 and 10,000 at index
            /// 20,000.
            /// </summary>
            static IntValue()
            {
                Hi = 10_000;
                Lo = -Hi;
                Cache = new IntValue[Hi * 2 + 1];

                for (var i = 0; i < Cache.Length; i++)
                    Cache[i] = new IntValue(Lo + i);
            }

            private IntValue(int value) : base(value)
            {
            }

            public static IntValue Of(int value)
            {
                // Small values are shared, so two Of calls with the same value return the same
                // instance. For example, Of(7) returns Cache[10007].
                if (Lo <= value && value <= Hi)
                {
                    var i = value - Lo;
                    return Cache[i];
                }

                // Outside the cached range, each call allocates a new instance.
                return new IntValue(value);
            }

            public override bool TryGetAsInt(out int value)
            {
                value = Value;
                return true;
            }

            public override bool TryGetAsLong(out long value)
            {
                value = Value;
                return true;
            }

            public override bool TryGetAsDouble(out double value)
            {
                value = Value;
                return true;
            }

            internal override T Accept<T>(IBundleValueVisitor<T> visitor) =>
                visitor.Visit(this);

            /// <summary>
            /// Compares as double, so IntValue 5 equals LongValue 5 and DoubleValue 5.0, but not
            /// DoubleValue 5.5.
            /// </summary>
            public bool Equals(BundleValue other) =>
                !(other is null) &&
                (ReferenceEquals(this, other) ||
                 other.TryGetAsDouble(out var otherValue) && Value == otherValue);

            /// <summary>
            /// Accepts any BundleValue and routes to the cross-type Equals, so IntValue 5 equals
            /// DoubleValue 5.0 in dictionaries as well.
            /// </summary>
            public override bool Equals(object obj) =>
                ReferenceEquals(this, obj) ||
                !(!(obj is BundleValue other) ||
                  !Equals(other));

            /// <summary>
            /// Hashed as double, as LongValue and DoubleValue are, so values that compare equal hash
            /// alike.
            /// </summary>
            public override int GetHashCode() => ((double)Value).GetHashCode();
        }

        /// <summary>
        /// The long kind. It uses the same ±10,000 cache as IntValue and reads as int only when the
        /// value fits in int range.
        /// </summary>
        internal sealed class LongValue : GenericValue<long>
        {
            private static readonly long Hi;
            private static readonly long Lo;
            private static readonly LongValue[] Cache;

            static LongValue()
            {
                Hi = 10_000L;
                Lo = -Hi;
                // 20,001 entries. The loop index is an int and is widened when added to the long
                // Lo.
                Cache = new LongValue[Hi * 2L + 1L];

                for (var i = 0; i < Cache.Length; i++)
                    Cache[i] = new LongValue(Lo + i);
            }

            private LongValue(long value) : base(value)
            {
            }

            public static LongValue Of(long value)
            {
                if (Lo <= value && value <= Hi)
                {
                    // For example, Of(-3) returns Cache[9997].
                    var i = value - Lo;
                    return Cache[i];
                }

                return new LongValue(value);
            }

            public override bool TryGetAsInt(out int value)
            {
                // For example, 3,000,000,000 is above int.MaxValue, so this returns false and
                // AsInt on that value throws.
                if (int.MinValue <= Value && Value <= int.MaxValue)
                {
                    value = (int)Value;
                    return true;
                }

                value = 0;
                return false;
            }

            public override bool TryGetAsLong(out long value)
            {
                value = Value;
                return true;
            }

            public override bool TryGetAsDouble(out double value)
            {
                value = Value;
                return true;
            }

            internal override T Accept<T>(IBundleValueVisitor<T> visitor) =>
                visitor.Visit(this);

            /// <summary>
            /// Compares with any value readable as long, so LongValue 7 equals IntValue 7. The value
            /// must also be equal as double, so LongValue 7 does not equal DoubleValue 7.5.
            /// </summary>
            public bool Equals(BundleValue other) =>
                !(other is null) &&
                (ReferenceEquals(this, other) ||
                 other.TryGetAsLong(out var otherValue) && Value == otherValue &&
                 other.TryGetAsDouble(out var otherDouble) && Value == otherDouble);

            public override bool Equals(object obj) =>
                ReferenceEquals(this, obj) ||
                !(!(obj is BundleValue other) ||
                  !Equals(other));

            /// <summary>
            /// Hashed as double to match IntValue and DoubleValue, because values that compare
            /// equal must hash alike.
            /// </summary>
            public override int GetHashCode() => 
                ((double)Value).GetHashCode();
        }

        /// <summary>
        /// The double kind. It reads as int or long only when a checked cast succeeds.
        /// </summary>
        internal sealed class DoubleValue : GenericValue<double>
        {
            public DoubleValue(double value) : base(value)
            {
            }

            public override bool TryGetAsInt(out int value)
            {
                try
                {
                    // The cast truncates toward zero: 2.9 reads as 2 and -2.9 as -2. NaN and values
                    // past int range throw and fail.
                    value = checked((int)Value);
                    return true;
                }
                catch (Exception)
                {
                    value = 0;
                    return false;
                }
            }

            public override bool TryGetAsLong(out long value)
            {
                try
                {
                    // Truncates in the same way as TryGetAsInt, checked against long range. For
                    // example, 1e19 fails.
                    value = checked((long)Value);
                    return true;
                }
                catch (Exception)
                {
                    value = 0L;
                    return false;
                }
            }

            public override bool TryGetAsDouble(out double value)
            {
                value = Value;
                return true;
            }

            internal override T Accept<T>(IBundleValueVisitor<T> visitor) =>
                visitor.Visit(this);

            /// <summary>
            /// Compares with anything readable as double, so DoubleValue 7.0 equals IntValue 7 and
            /// LongValue 7. Two distinct NaN instances are unequal, though an instance still equals
            /// itself through the reference check.
            /// </summary>
            public bool Equals(BundleValue other) =>
                !(other is null) &&
                (ReferenceEquals(this, other) ||
                 other.TryGetAsDouble(out var otherValue) && Value == otherValue);

            public override bool Equals(object obj) =>
                ReferenceEquals(this, obj) ||
                !(!(obj is BundleValue other) ||
                  !Equals(other));

            /// <summary>
            /// Matches the double casts in the IntValue and LongValue hashes.
            /// </summary>
            public override int GetHashCode() => Value.GetHashCode();
        }

        internal sealed class StringValue : GenericValue<string>
        {
            /// <summary>
            /// The argument passes through Ensure.NotNull, with this message, before it is stored.
            /// </summary>
            public StringValue(string value) : base(Ensure.NotNull(value, "String value can't be null."))
            {
            }

            internal override T Accept<T>(IBundleValueVisitor<T> visitor) =>
                visitor.Visit(this);

            /// <summary>
            /// Strings read only as strings. Numeric readers fail even for numeric text.
            /// </summary>
            public override bool TryGetAsString(out string value)
            {
                value = Value;
                return true;
            }
        }

        internal sealed class BoolValue : GenericValue<bool>
        {
            public BoolValue(bool value) : base(value)
            {
            }

            internal override T Accept<T>(IBundleValueVisitor<T> visitor) =>
                visitor.Visit(this);

            public override bool TryGetAsBool(out bool value)
            {
                value = Value;
                return true;
            }
        }

        internal sealed class DateTimeValue : GenericValue<DateTime>
        {
            public DateTimeValue(DateTime value) : base(value)
            {
            }

            public override bool TryGetAsDateTime(out DateTime value)
            {
                value = Value;
                return true;
            }

            internal override T Accept<T>(IBundleValueVisitor<T> visitor) =>
                visitor.Visit(this);

            /// <summary>
            /// Prints to the second with a 24-hour clock and no fraction or time zone. Values that
            /// differ by less than a second print alike but still compare unequal.
            /// </summary>
            public override string ToString() => Value.ToString("yyyy-MM-dd HH:mm:ss");
        }

        internal sealed class TimeSpanValue : GenericValue<TimeSpan>
        {
            public TimeSpanValue(TimeSpan value) : base(value)
            {
            }

            internal override T Accept<T>(IBundleValueVisitor<T> visitor) =>
                visitor.Visit(this);

            public override bool TryGetAsTimeSpan(out TimeSpan value)
            {
                value = Value;
                return true;
            }
        }

        /// <summary>
        /// Wraps a live bundle. Equality is by the Bundle's own Equals, through the default
        /// comparer.
        /// </summary>
        internal sealed class BundleAsBundleValue : GenericValue<Bundle>
        {
            public BundleAsBundleValue(Bundle value) : base(value)
            {
            }

            internal override T Accept<T>(IBundleValueVisitor<T> visitor) =>
                visitor.Visit(this);

            public override bool TryGetAsBundle(out Bundle value)
            {
                value = Value;
                return true;
            }

            public override bool TryGetAsBundleSnapshot(out BundleSnapshot value)
            {
                // Calls CreateSnapshot again on every read, so it captures the bundle's contents
                // at the time of the call.
                value = Value.CreateSnapshot();
                return true;
            }
        }

        internal sealed class BundleSnapshotAsBundleValue : GenericValue<BundleSnapshot>
        {
            public BundleSnapshotAsBundleValue(BundleSnapshot value) : base(value)
            {
            }

            internal override T Accept<T>(IBundleValueVisitor<T> visitor) =>
                visitor.Visit(this);

            public override bool TryGetAsBundleSnapshot(out BundleSnapshot value)
            {
                value = Value;
                return true;
            }

            /// <summary>
            /// A short placeholder. BundleSnapshot.ToString(true) expands nested snapshots itself
            /// instead of calling this.
            /// </summary>
            public override string ToString() => "(bundle)";
        }
        
        /// <summary>
        /// Reads only as a Tag. Equality is the Tag's own, through the default comparer.
        /// </summary>
        internal sealed class TagValue : GenericValue<Tag>
        {
            public TagValue(Tag value) : base(value)
            {
            }

            internal override T Accept<T>(IBundleValueVisitor<T> visitor) =>
                visitor.Visit(this);

            public override bool TryGetAsTag(out Tag value)
            {
                value = Value;
                return true;
            }
        }

        /// <summary>
        /// Reads only as a BlueprintId, with equality from that type.
        /// </summary>
        internal sealed class BlueprintIdValue : GenericValue<BlueprintId>
        {
            public BlueprintIdValue(BlueprintId value) : base(value)
            {
            }

            internal override T Accept<T>(IBundleValueVisitor<T> visitor) =>
                visitor.Visit(this);

            public override bool TryGetAsBlueprintId(out BlueprintId value)
            {
                value = Value;
                return true;
            }
        }        
        
        /// <summary>
        /// Reads only as an ItemId, with equality from that type.
        /// </summary>
        internal sealed class ItemIdValue : GenericValue<ItemId>
        {
            public ItemIdValue(ItemId value) : base(value)
            {
            }

            internal override T Accept<T>(IBundleValueVisitor<T> visitor) =>
                visitor.Visit(this);

            public override bool TryGetAsItemId(out ItemId value)
            {
                value = Value;
                return true;
            }
        }
    }
}
