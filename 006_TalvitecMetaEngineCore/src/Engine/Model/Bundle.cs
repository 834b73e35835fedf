/*
 * A mutable key/value table whose values may themselves be bundles, forming a tree. While unbound,
 * Set and Remove change the table directly. Once bound to an EventsContext through
 * IEventSource.Bind, they instead pass a BundleSetValueEvent or BundleValueRemovedEvent to the
 * context, and the table changes only inside Apply. Nested bundles are bound to the same context
 * under a path part made from their key, and snapshot values are turned into live bundles on the
 * way in. CreateSnapshot turns the tree back into snapshots.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Talvitec.Meta.Engine.Commons;
using Talvitec.Meta.Engine.Core.Engine.EventSourcing;

namespace Talvitec.Meta.Engine.Core.Engine.Model
{
	public sealed class Bundle : IEventSource, IEnumerable<KeyValuePair<BundleKey, BundleValue>>, IEnumerable, IBundleValueProvider, IEquatable<Bundle>
	{
		/// <summary>
		/// Non-null means bound; Bind refuses a second context until Unbind clears this field.
		/// </summary>
		private EventsContext _context;

		/// <summary>
		/// Created lazily on the first write. Null counts as empty in Size, TryGet, enumeration,
		/// Equals and CreateSnapshot.
		/// </summary>
		private Dictionary<BundleKey, BundleValue> _table;

		public int Size => _table?.Count ?? 0;

		public BundleValue this[BundleKey key]
		{
			get
			{
				return BundleValueProviderCompanion.Get(this, key);
			}
			set
			{
				Set(key, value);
			}
		}

		/// <summary>
		/// _context is still null here, so each Set writes straight into the table, and nested
		/// snapshots become bundles.
		/// </summary>
		public Bundle(BundleSnapshot bundleSnapshot)
		{
			Ensure.NotNull(bundleSnapshot, "bundleSnapshot");
			foreach (KeyValuePair<BundleKey, BundleValue> item in bundleSnapshot)
			{
				Set(item.Key, item.Value);
			}
		}

		public Bundle()
		{
		}

		/// <summary>
		/// Lets a collection initializer fill the bundle; the same as the indexer's set.
		/// </summary>
		public void Add(BundleKey key, BundleValue value)
		{
			Set(key, value);
		}

		public bool TryGet(BundleKey key, out BundleValue value)
		{
			Ensure.NotNull(key, "key");
			Dictionary<BundleKey, BundleValue> table = _table;
			if (table == null)
			{
				value = null;
				return false;
			}
			return table.TryGetValue(key, out value);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public IEnumerator<KeyValuePair<BundleKey, BundleValue>> GetEnumerator()
		{
			Dictionary<BundleKey, BundleValue> table = _table;
			if (table != null)
			{
				return table.GetEnumerator();
			}
			return Enumerable.Empty<KeyValuePair<BundleKey, BundleValue>>().GetEnumerator();
		}

		void IEventSource.Bind(EventsContext context)
		{
			Ensure.NotNull(context, "context");
			// Binding again without Unbind throws, so the same bundle object reached twice in a
			// tree (for example, nested inside itself) is caught when its parent binds it the
			// second time.
			if (_context != null)
			{
				throw new BundleCyclingDetectedException(_context.Id, context.Id);
			}
			// Children are bound before _context is set, so if a child's Bind throws, this
			// bundle's own _context stays null.
			if (_table != null)
			{
				foreach (KeyValuePair<BundleKey, BundleValue> item in _table)
				{
					BindNestedBundle(context, item.Key, item.Value);
				}
			}
			_context = context;
		}

		void IEventSource.Unbind()
		{
			if (_context == null)
			{
				throw new MetaEngineException("Unexpected unbind. Context already detached.");
			}
			_context = null;
		}

		void IEventSource.Apply(IEvent @event)
		{
			if (@event is BundleSetValueEvent bundleSetValueEvent)
			{
				BundleKey key = bundleSetValueEvent.Key;
				BundleValue bundleValue = bundleSetValueEvent.Value;
				// Converted here as well, so the table never stores a snapshot, whatever value the
				// event carries.
				if (bundleValue is BundleValue.BundleSnapshotAsBundleValue bundleSnapshotAsBundleValue)
				{
					bundleValue = new Bundle(bundleSnapshotAsBundleValue.Value);
				}
				// When a nested bundle is replaced, the old child's path is unbound first, then
				// the new value is bound under the same path part.
				if (_table != null && _table.TryGetValue(key, out var previousValue) && previousValue.TryGetAsBundle(out var _))
				{
					_context.Unbind(EventPathPart.ValueOf(key.ToString()));
				}
				BindNestedBundle(_context, key, bundleValue);
				if (_table == null)
				{
					_table = new Dictionary<BundleKey, BundleValue>(BundleKeyComparer.Instance);
				}
				_table[bundleSetValueEvent.Key] = bundleValue;
				return;
			}
			if (@event is BundleValueRemovedEvent bundleValueRemovedEvent)
			{
				BundleKey removedKey = bundleValueRemovedEvent.Key;
				if (_table.Remove(removedKey, out var oldValue) && oldValue.TryGetAsBundle(out var _))
				{
					EventPathPart pathPart = EventPathPart.ValueOf(removedKey.ToString());
					_context.Unbind(pathPart);
				}
				return;
			}
			// Only set and remove events are understood; any other event type is rejected.
			throw new MetaEngineException($"Unexpected event (type={@event.GetType()})");
		}

		public static Bundle Restore(EventsContext context, EventPathPart pathPart, BundleSnapshot source)
		{
			Bundle bundle = new Bundle();
			foreach (KeyValuePair<BundleKey, BundleValue> item in source)
			{
				// The bundle is still unbound here, so these writes go straight into the table and
				// raise no events before context.Bind is called.
				bundle[item.Key] = item.Value;
			}
			context.Bind(pathPart, bundle);
			return bundle;
		}

		public void Set(BundleKey key, BundleValue value)
		{
			Ensure.NotNull(key, "key");
			Ensure.NotNull(value, "value");
			if (value is BundleValue.BundleSnapshotAsBundleValue bundleSnapshotAsBundleValue)
			{
				value = new Bundle(bundleSnapshotAsBundleValue.Value);
			}
			// While bound, the write is only passed on as an event; Set itself leaves the table
			// untouched.
			if (_context != null)
			{
				_context.Pass(new BundleSetValueEvent(key, value));
				return;
			}
			if (_table == null)
			{
				_table = new Dictionary<BundleKey, BundleValue>(BundleKeyComparer.Instance);
			}
			_table[key] = value;
		}

		public bool Remove(BundleKey key)
		{
			return Remove(key, out _);
		}

		public bool Remove(BundleKey key, out BundleValue value)
		{
			Ensure.NotNull(key, "key");
			if (_table == null)
			{
				value = null;
				return false;
			}
			// A missing key returns false without passing any event.
			if (!_table.TryGetValue(key, out value))
			{
				return false;
			}
			// Returns true with value set to the current entry, while the removal itself happens
			// in Apply.
			if (_context != null)
			{
				_context.Pass(new BundleValueRemovedEvent(key));
				return true;
			}
			return _table.Remove(key, out value);
		}

		/// <summary>
		/// Builds a deep snapshot: nested bundles are snapshotted recursively, and other values are
		/// placed in a fresh dictionary that the new snapshot receives without copying.
		/// </summary>
		public BundleSnapshot CreateSnapshot()
		{
			if (_table == null)
			{
				return BundleSnapshot.Empty;
			}
			Dictionary<BundleKey, BundleValue> dictionary = new Dictionary<BundleKey, BundleValue>(_table.Count, BundleKeyComparer.Instance);
			foreach (KeyValuePair<BundleKey, BundleValue> item in _table)
			{
				(BundleKey key, BundleValue _) = item;
				BundleValue value = item.Value;
				if (value.TryGetAsBundle(out var bundle))
				{
					dictionary[key] = bundle.CreateSnapshot();
				}
				else
				{
					dictionary[key] = value;
				}
			}
			return new BundleSnapshot(dictionary, copyTable: false);
		}

		/// <summary>
		/// bundle / key returns the nested bundle at key, creating and storing an empty one when
		/// the key is absent, so b / "a" / "b" builds a two-level path. It throws if the key
		/// already holds a value that isn't a bundle.
		/// </summary>
		public static Bundle operator /(Bundle bundle, BundleKey key)
		{
			if (!bundle.TryGet(key, out var value))
			{
				Bundle nestedBundle = new Bundle();
				bundle[key] = nestedBundle;
				return nestedBundle;
			}
			if (value.TryGetAsBundle(out var result))
			{
				return result;
			}
			throw new MetaEngineException($"Bundle already has value '{value}' associated with key '{key}'");
		}

		public bool Equals(Bundle other)
		{
			if (other == null)
			{
				return false;
			}
			// Two empty bundles are equal even when one has a null table and the other has an
			// emptied dictionary.
			if (Size == 0 && other.Size == 0)
			{
				return true;
			}
			if (_table == null || other._table == null)
			{
				return false;
			}
			if (_table.Count != other._table.Count)
			{
				return false;
			}
			foreach (KeyValuePair<BundleKey, BundleValue> item in _table)
			{
				(BundleKey key, BundleValue _) = item;
				BundleValue value = item.Value;
				if (!other._table.TryGetValue(key, out var otherValue))
				{
					return false;
				}
				if (!value.Equals(otherValue))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Only bundle values are bound; the key's string form becomes the path part, which is the
		/// same part Apply later unbinds.
		/// </summary>
		private static void BindNestedBundle(EventsContext context, BundleKey key, BundleValue value)
		{
			if (value.TryGetAsBundle(out var bundle))
			{
				EventPathPart pathPart = EventPathPart.ValueOf(key.ToString());
				context.Bind(pathPart, bundle);
			}
		}
	}
}
