/*
 * Wraps one key of a bundle as a typed field, with converters in both directions. The MetaField
 * factories build int and BlueprintId fields from shared static converters. A field over a Bundle
 * can be read and written, while a field over a BundleSnapshot is read-only and caches its first
 * read.
 */
using System;
using Talvitec.Meta.Engine.Commons;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Utils
{
    public static class MetaField
    {
        /// <summary>
        /// Shared converter delegates reused by every field the factories create; the From
        /// direction relies on implicit conversion to BundleValue.
        /// </summary>
        private static readonly Func<BundleValue, BlueprintId> ToBlueprintId = v => v.AsBlueprintId();
        private static readonly Func<BlueprintId, BundleValue> FromBlueprintId =v => v;

        private static readonly Func<BundleValue, int> ToInt = v => v.AsInt();
        private static readonly Func<int, BundleValue> FromInt = v => v;
        
        public static MetaField<BlueprintId> BlueprintId(BundleKey key, Bundle bundle) =>
            new MetaField<BlueprintId>(key, bundle, ToBlueprintId, FromBlueprintId);

        public static MetaField<BlueprintId> BlueprintId(BundleKey key, BundleSnapshot bundle) =>
            new MetaField<BlueprintId>(key, bundle, ToBlueprintId, FromBlueprintId);

        public static MetaField<int> Int(BundleKey key, Bundle bundle) =>
            new MetaField<int>(key, bundle, ToInt, FromInt);

        public static MetaField<int> Int(BundleKey key, BundleSnapshot bundle) =>
            new MetaField<int>(key, bundle, ToInt, FromInt);
    }

    public sealed class MetaField<TValue>
    {
        private readonly BundleKey _key;
        private readonly IBundleValueProvider _read;
        /// <summary>
        /// Null for snapshot-backed fields; Get and Set use it as the read-only flag.
        /// </summary>
        private readonly Bundle _write;
        
        private readonly Func<BundleValue, TValue> _fromBundleValue;
        private readonly Func<TValue, BundleValue> _toBundleValue;
        /// <summary>
        /// Filled only for snapshot-backed fields, on their first Get.
        /// </summary>
        private Maybe<TValue> _cachedValue;
        
        public MetaField(BundleKey key, Bundle bundle, Func<BundleValue, TValue> fromBundleValue, Func<TValue, BundleValue> toBundleValue)
        {
            _key = key;
            _write = bundle;
            _fromBundleValue = fromBundleValue;
            _toBundleValue = toBundleValue;
            _read = bundle;
        }
        
        public MetaField(BundleKey key, BundleSnapshot bundle, Func<BundleValue, TValue> fromBundleValue, Func<TValue, BundleValue> toBundleValue)
        {
            _key = key;
            _write = null;
            _read = bundle;
            _fromBundleValue = fromBundleValue;
            _toBundleValue = toBundleValue;
        }
        
        public TValue Get()
        {
            if (_cachedValue.TryGet(out var value))
            {
                return value;
            }

            value = _fromBundleValue(_read.Get(_key));

            // A writable bundle can change between calls, so its value is converted again on every
            // Get instead of being cached.
            if (_write != null)
            {
                return value;
            }
            
            _cachedValue = Maybe.Some(value);

            return value;
        }

        public void Set(TValue value)
        {
            if (_write == null)
            {
                throw new MetaEngineException(GetType().Name + " is readonly");
            }
            
            _write.Set(_key, _toBundleValue(value));
        }
    }
}
