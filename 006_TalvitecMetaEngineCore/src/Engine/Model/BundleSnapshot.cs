/*
 * An immutable key-value table taken from a bundle. The public constructor copies the entries and
 * replaces each nested live bundle with that bundle's snapshot, so the table holds no live Bundle
 * reference. Lookups go through TryGet, the indexer goes through the shared value-provider helper,
 * and the / operator steps into a nested snapshot by key. ToString(true) renders the whole tree
 * and reuses one StringBuilder per thread.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Talvitec.Meta.Engine.Commons;

namespace Talvitec.Meta.Engine.Core.Engine.Model
{
    public sealed class BundleSnapshot : IEnumerable<KeyValuePair<BundleKey, BundleValue>>, IBundleValueProvider
    {
        /// <summary>
        /// A shared empty instance. No member adds entries, so one instance serves every caller.
        /// </summary>
        public static readonly BundleSnapshot Empty = new BundleSnapshot(
            new Dictionary<BundleKey, BundleValue>(0, BundleKeyComparer.Instance)
        );

        /// <summary>
        /// Thread-static, so dumps running on different threads never share a builder.
        /// </summary>
        [System.ThreadStatic] private static StringBuilder _dump;

        private readonly Dictionary<BundleKey, BundleValue> _table;

        public BundleSnapshot(IDictionary<BundleKey, BundleValue> dict)
        {
            Ensure.NotNull(dict, nameof(dict));

            var newTable = new Dictionary<BundleKey, BundleValue>(dict.Count, BundleKeyComparer.Instance);
            foreach (var (key, value) in dict)
            {
                if (value is BundleValue.BundleAsBundleValue bundle)
                {
                    newTable[key] = bundle.Value.CreateSnapshot();
                }
                else
                {
                    newTable[key] = value;
                }
            }

            _table = newTable;
        }

        internal BundleSnapshot(Dictionary<BundleKey, BundleValue> table, bool copyTable = true)
        {
            Ensure.NotNull(table, nameof(table));

            // With copyTable false, the caller's dictionary becomes the table itself, so the
            // caller must not change it afterwards.
            _table = copyTable ? new Dictionary<BundleKey, BundleValue>(table, BundleKeyComparer.Instance) : table;
        }

        public BundleValue this[BundleKey key] =>
            BundleValueProviderCompanion.Get(this, key);

        public int EntriesCount => _table.Count;

        public bool TryGet(BundleKey key, out BundleValue value)
        {
            Ensure.NotNull(key, nameof(key));
            return _table.TryGetValue(key, out value);
        }

        /// <summary>
        /// Steps one level down: snapshot / k returns the snapshot stored under k. A value there
        /// that is not a bundle makes AsBundleSnapshot throw BadUnderlyingTypeException.
        /// </summary>
        public static BundleSnapshot operator /(BundleSnapshot bundleSnapshot, BundleKey key) =>
            bundleSnapshot[key].AsBundleSnapshot();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() =>
            GetEnumerator();

        public IEnumerator<KeyValuePair<BundleKey, BundleValue>> GetEnumerator() =>
            _table.GetEnumerator();

        public string ToString(bool dump = false)
        {
            // Without dump, this prints the object default and not the contents.
            if (!dump)
                return base.ToString();

            var sb = _dump;
            if (sb is null)
            {
                sb = new StringBuilder();
            }

            // The builder is taken while this dump uses it, so a nested dump makes its own.
            _dump = null;
            sb.Clear();
            sb.Append('{');
            var i = 0;
            foreach (var kv in _table)
            {
                var key = kv.Key;
                var value = kv.Value;

                if (i > 0)
                    sb.Append(',');

                sb.Append('{');
                sb.Append(key);
                sb.Append(',');

                // Nested snapshots are dumped recursively, because their own ToString would print
                // only "(bundle)".
                if (value is BundleValue.BundleSnapshotAsBundleValue b)
                {
                    sb.Append(b.Value.ToString(dump: true));
                }
                else
                {
                    sb.Append(value);
                }

                sb.Append('}');
                i++;
            }

            // The result looks like {{k1,v1},{k2,v2}}. An empty table gives {}.
            sb.Append('}');
            var result = sb.ToString();
            // The builder goes back into the slot only after its text is taken, so the next dump
            // on this thread can reuse it.
            _dump = sb;
            return result;
        }
    }
}
