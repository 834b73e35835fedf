/*
 * Adds extension methods over IBundleValueProvider.TryGet, so any provider gets throwing,
 * defaulting, Maybe-returning and typed try-get lookups without implementing them itself. Each
 * method makes one TryGet call and then either reports a missing key in its own way or converts
 * the found value with the matching As* method of BundleValue. A missing key is the only case
 * handled here. A value that is present but fails conversion is not caught by these methods.
 */
using System.Collections.Generic;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Meta.Engine.Core.Engine.Model
{
    public static class BundleValueProviderCompanion
    {
        /// <summary>
        /// Throws KeyNotFoundException when the key is absent, unlike the other methods here, which
        /// report absence through their return value.
        /// </summary>
        public static BundleValue Get(this IBundleValueProvider bundle, BundleKey key)
        {
            if (!bundle.TryGet(key, out var result))
                throw new KeyNotFoundException($"Bundle value associated with key '{key}' does not found");
            return result;
        }

        /// <summary>
        /// The default applies only when the key is missing; a stored value is passed to AsInt
        /// whatever its kind.
        /// </summary>
        public static int GetAsInt(this IBundleValueProvider bundle, BundleKey key, int @default)
        {
            if (!bundle.TryGet(key, out var result))
                return @default;
            return result.AsInt();
        }

        /// <summary>
        /// Wraps presence in a Maybe so callers can chain on the result instead of using an out
        /// parameter.
        /// </summary>
        public static Maybe<BundleValue> Find(this IBundleValueProvider bundle, BundleKey key)
        {
            if (!bundle.TryGet(key, out var result))
                return Maybe<BundleValue>.None;
            return Maybe<BundleValue>.Some(result);
        }

        public static Maybe<string> FindAsString(this IBundleValueProvider bundle, BundleKey key)
        {
            if (!bundle.TryGet(key, out var result))
                return Maybe<string>.None;
            return Maybe<string>.Some(result.AsString());
        }


        /// <summary>
        /// The TryGetAs* methods below share one shape: false with a default out value when the key
        /// is missing, otherwise true with the converted value.
        /// </summary>
        public static bool TryGetAsBundle(this IBundleValueProvider bundle, BundleKey key, out Bundle value)
        {
            if (!bundle.TryGet(key, out var val))
            {
                // Out parameters must be assigned on every path; callers should read value only
                // when the method returns true.
                value = default;
                return false;
            }

            value = val.AsBundle();
            return true;
        }

        public static bool TryGetAsBundleSnapshot(this IBundleValueProvider bundle, BundleKey key, out BundleSnapshot value)
        {
            if (!bundle.TryGet(key, out var val))
            {
                value = default;
                return false;
            }

            value = val.AsBundleSnapshot();
            return true;
        }

        public static bool TryGetAsTag(this IBundleValueProvider bundle, BundleKey key, out Tag value)
        {
            if (!bundle.TryGet(key, out var val))
            {
                value = default;
                return false;
            }

            value = val.AsTag();
            return true;
        }

        public static bool TryGetAsBlueprintId(this IBundleValueProvider bundle, BundleKey key,
            out BlueprintId value)
        {
            if (!bundle.TryGet(key, out var val))
            {
                value = default;
                return false;
            }

            value = val.AsBlueprintId();
            return true;
        }

        public static bool TryGetAsItemId(this IBundleValueProvider bundle, BundleKey key,
            out ItemId value)
        {
            if (!bundle.TryGet(key, out var val))
            {
                value = default;
                return false;
            }

            value = val.AsItemId();
            return true;
        }
    }
}
