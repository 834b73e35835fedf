/*
 * Copies the key/value pairs of a Bundle or BundleSnapshot that satisfy a predicate into a fresh
 * Bundle. It also stores typed objects under a key as strings produced by MetaSetup.Serializer and
 * reads them back.
 */
using System;
using System.Collections.Generic;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Utils
{
    public static class BundleCompanion
    {
        public static Bundle CopyAsBundle(this Bundle source, Func<BundleKey, BundleValue, bool> predicate)
        {
            var destination = new Bundle();
            source.CopyTo(destination, predicate);

            return destination;
        }

        public static Bundle CopyAsBundle(this BundleSnapshot source, Func<BundleKey, BundleValue, bool> predicate)
        {
            var destination = new Bundle();
            source.CopyTo(destination, predicate);

            return destination;
        }

        /// <summary>
        /// Matching pairs are assigned by key, so they overwrite existing entries in destination
        /// while its other keys stay as they are.
        /// </summary>
        public static void CopyTo(this IEnumerable<KeyValuePair<BundleKey, BundleValue>> source,
            Bundle destination, Func<BundleKey, BundleValue, bool> predicate)
        {
            foreach (var pair in source)
            {
                if (predicate(pair.Key, pair.Value))
                {
                    destination[pair.Key] = pair.Value;
                }
            }
        }

        /// <summary>
        /// The value under key is read as a string and deserialized, the reverse of what SetDto
        /// stores.
        /// </summary>
        public static TDto GetDto<TDto>(this IBundleValueProvider bundle, BundleKey key)
        {
            var s = bundle.Get(key).AsString();

            return MetaSetup.Serializer.Deserialize<TDto>(s);
        }

        public static Bundle SetDto<TDto>(this Bundle bundle, BundleKey key, TDto value)
        {
            // Returns the same bundle so several SetDto calls can be chained.
            bundle[key] = MetaSetup.Serializer.Serialize(value);

            return bundle;
        }
    }
}
