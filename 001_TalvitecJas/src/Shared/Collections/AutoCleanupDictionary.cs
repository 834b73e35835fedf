/*
 * Keeps key/item pairs that expire a fixed time after they are added, but removes them only when
 * Service is called. Add stores the pair in a dictionary and queues a holder, reused from a pool,
 * whose stopwatch is restarted. Service walks the queue from its oldest entry, evicts expired
 * pairs and returns their holders to the pool. Adding a key that is already present throws, as
 * Dictionary.Add does.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Talvitec.Jas.Shared.Collections
{
	public class AutoCleanupDictionary<TKey, TItem>
	{
		private readonly TimeSpan _itemTimeout;
		private readonly Stack<Holder> _holdersPool = new Stack<Holder>();
		private readonly Dictionary<TKey, TItem> _dictionary = new Dictionary<TKey, TItem>();
		private readonly Queue<Holder> _itemsFifo = new Queue<Holder>();
		
		public AutoCleanupDictionary(TimeSpan itemTimeout)
		{
			_itemTimeout = itemTimeout;
		}

		public void Add(TKey key, TItem item)
		{
			var holder = _holdersPool.Count == 0 ? new Holder() : _holdersPool.Pop();
			holder.Key = key;
			holder.Item = item;
			holder.TimeInCollection.Restart();
			_dictionary.Add(key, item);
			_itemsFifo.Enqueue(holder);
		}
		public bool TryGetValue(TKey key, out TItem item)
		{
			return _dictionary.TryGetValue(key, out item);
		}

		public void Service()
		{
			while (true)
			{
				if (!_itemsFifo.TryPeek(out var topHolder))
				{
					break;
				}

				// Holders queue in insertion order under one shared timeout, so once one holder is
				// unexpired, every later holder is younger and the loop can stop.
				if (topHolder.TimeInCollection.Elapsed < _itemTimeout)
				{
					return;
				}
				_itemsFifo.Dequeue();
				_dictionary.Remove(topHolder.Key);
				topHolder.Key = default;
				topHolder.Item = default;
				topHolder.TimeInCollection.Stop();
				_holdersPool.Push( topHolder );
			}
		}
		
		private class Holder
		{
			public TKey Key;
			public TItem Item;
			public readonly Stopwatch TimeInCollection = new Stopwatch();
		}
	}
}
