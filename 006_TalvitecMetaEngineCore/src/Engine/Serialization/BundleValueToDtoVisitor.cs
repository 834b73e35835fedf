/*
 * Turns each kind of BundleValue into one flat BundleEntryDto. ValueType records the kind, and the
 * payload goes into the numeric, string, interned-string-index or nested-bundle slot. Callers use
 * either the shared instance, which writes strings inline, or one built by WithStringsInterning,
 * which stores plain string values as indexes into an InternedStrings table. Snapshot values are
 * converted through ModelToDtoConverter with this same visitor and table, so interning also
 * reaches their inner string values. DtoToModelConverter.CreateBundleValueFromEntry reads the same
 * slots back.
 */
using System;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Meta.Engine.Commons;

namespace Talvitec.Meta.Engine.Core.Engine.Serialization
{
    /// <summary>
    /// Converts <see cref="BundleValue"/> to its DTO representation.
    /// </summary>
    /// <remarks>
    /// We don't return interface or other abstraction for the visited value because some serialization library can have issues
    /// with identification of the underlying type of the boxed value.
    /// So we use a special DTO class with non-null fields that contains all necessary information for serialization.
    /// Existing values <see cref="EntryValueType"/> of this DTO=class are stable and must remain unchanged in the future
    /// versions of the application
    /// </remarks>
    internal class BundleValueToDtoVisitor : IBundleValueVisitor<BundleEntryDto>
    {
        /// <summary>
        /// Shared instance with no table; it writes string values literally into StringPlaceholder.
        /// </summary>
        public static readonly BundleValueToDtoVisitor WithoutStringsInterning = new BundleValueToDtoVisitor(null);

        /// <summary>
        /// Null means no interning; the String visit checks it to choose which slot to fill.
        /// </summary>
        private readonly InternedStrings? _internedStrings;

        /// <summary>
        /// Each string value visited through the returned visitor is added to the given table and
        /// stored only by its index.
        /// </summary>
        public static BundleValueToDtoVisitor WithStringsInterning(InternedStrings internedStrings)
        {
            return new BundleValueToDtoVisitor(internedStrings);
        }

        private BundleValueToDtoVisitor(InternedStrings? internedStrings)
        {
            _internedStrings = internedStrings;
        }

        public BundleEntryDto Visit(BundleValue.IntValue value)
        {
            // The int is widened into the 64-bit numeric slot; the reader narrows it back with a
            // cast.
            return new()
            {
                ValueType = EntryValueType.Int,
                NumericPlaceholder = value.Value
            };
        }

        public BundleEntryDto Visit(BundleValue.LongValue value)
        {
            return new()
            {
                ValueType = EntryValueType.Long,
                NumericPlaceholder = value.Value
            };
        }

        public BundleEntryDto Visit(BundleValue.DoubleValue value)
        {
            // Stores the raw IEEE 754 bits, so the round trip through Int64BitsToDouble is
            // bit-exact, NaN and negative zero included.
            return new()
            {
                ValueType = EntryValueType.Double,
                NumericPlaceholder = BitConverter.DoubleToInt64Bits(value.Value)
            };
        }

        public BundleEntryDto Visit(BundleValue.StringValue value)
        {
            var result = new BundleEntryDto
            {
                ValueType = EntryValueType.String
            };

            if (_internedStrings == null)
            {
                result.StringPlaceholder = value.Value;
            }
            else
            {
                // Only the index returned by Intern is written, so the reader needs the same
                // string array to resolve it.
                result.InternedStringPlaceholderIdx = _internedStrings.Value.Intern(value.Value);
            }

            return result;
        }

        public BundleEntryDto Visit(BundleValue.BoolValue value)
        {
            var result = new BundleEntryDto
            {
                ValueType = EntryValueType.Bool
            };

            // False leaves NumericPlaceholder unset; the reader treats any value other than 1,
            // null included, as false.
            if (value.Value)
            {
                result.NumericPlaceholder = 1;
            }

            return result;
        }

        public BundleEntryDto Visit(BundleValue.DateTimeValue value)
        {
            // Only ticks are stored and the reader rebuilds them with UTC kind, so a value of any
            // other kind is refused here instead of being read back as a different moment.
            Ensure.That(value.Value.Kind == DateTimeKind.Utc, message: "Bundle DateTime value should has UTC kind");

            return new()
            {
                ValueType = EntryValueType.DateTime,
                NumericPlaceholder = value.Value.Ticks
            };
        }

        public BundleEntryDto Visit(BundleValue.TimeSpanValue value)
        {
            return new()
            {
                ValueType = EntryValueType.TimeSpan,
                NumericPlaceholder = value.Value.Ticks
            };
        }

        public BundleEntryDto Visit(BundleValue.BundleAsBundleValue value)
        {
            // The live bundle is snapshotted first, and that snapshot is what gets stored.
            return new()
            {
                ValueType = EntryValueType.BundleSnapshot,
                BundlePlaceholder = ModelToDtoConverter.CreateBundleSnapshotDto(value.Value.CreateSnapshot())
            };
        }

        public BundleEntryDto Visit(BundleValue.BundleSnapshotAsBundleValue value)
        {
            // Passing this visitor and its table makes nested string values follow the same
            // interning choice as the outer bundle.
            return new()
            {
                ValueType = EntryValueType.BundleSnapshot,
                BundlePlaceholder = ModelToDtoConverter.CreateBundleSnapshotDto(value.Value, this, _internedStrings)
            };
        }

        public BundleEntryDto Visit(BundleValue.TagValue value)
        {
            // Tags are written inline in StringPlaceholder even when interning is on, and so are
            // blueprint ids below.
            return new()
            {
                ValueType = EntryValueType.Tag,
                StringPlaceholder = value.Value.Value
            };
        }

        public BundleEntryDto Visit(BundleValue.BlueprintIdValue value)
        {
            return new()
            {
                ValueType = EntryValueType.BlueprintId,
                StringPlaceholder = value.Value.Value
            };
        }

        public BundleEntryDto Visit(BundleValue.ItemIdValue value)
        {
            var result = new BundleEntryDto
            {
                ValueType = EntryValueType.ItemId
            };

            // Index keys go to the numeric slot and symbol keys to the string slot; the reader
            // picks the numeric form when StringPlaceholder is null.
            if (value.Value.IsIndexKey)
            {
                result.NumericPlaceholder = value.Value.IndexKey;
            }
            else
            {
                result.StringPlaceholder = value.Value.SymbolKey;
            }

            return result;
        }
    }
}
