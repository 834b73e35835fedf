/*
 * Provides a shared empty read-only dictionary and a multimap-style Add that appends to a per-key
 * list.
 */
using System.Collections.Generic;

namespace Talvitec.Jas.Meta.Model.Utils
{
    public static class DictionaryUtils
    {
        /// <summary>
        /// Static generic holder: one empty dictionary per key/value type pair, created once and
        /// returned by every Empty call for that pair.
        /// </summary>
        private static class EmptyDict<TKey, TValue>
        {
            public static readonly IReadOnlyDictionary<TKey, TValue> Value = new Dictionary<TKey, TValue>();
        }

        public static IReadOnlyDictionary<TKey, TValue> Empty<TKey, TValue>() => EmptyDict<TKey, TValue>.Value;

        public static void Add<TKey, TValue>(this Dictionary<TKey, List<TValue>> dict, TKey key, TValue value)
        {
            // The first value for a key creates and registers its list; later values append to
            // that list.
            if (!dict.TryGetValue(key, out List<TValue> list))
            {
                list = new List<TValue>();
                dict.Add(key, list);
            }
            
            list.Add(value);
        }
    }
}
