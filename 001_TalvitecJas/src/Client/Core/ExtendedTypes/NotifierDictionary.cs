using System.Collections.Generic;
using Talvitec.Jas.Client.Core.EventsSystem;

namespace Talvitec.Jas.Client.Core.ExtendedTypes
{
	/// <summary>
	/// Dictionary that dispatches an event after each add, remove, clear or indexed set. Like
	/// NotifierList, these members hide the Dictionary ones, so calls made through a
	/// Dictionary&lt;TKey, TValue&gt; reference raise no events. Each args object is reused for
	/// every dispatch of its event.
	/// </summary>
	public class NotifierDictionary<TKey, TValue> : Dictionary<TKey, TValue>
	{
		private readonly GenericPairEventArgs<TKey, TValue> _onAddItemArgs = new GenericPairEventArgs<TKey, TValue>();
		private readonly GenericEventArg<IDictionary<TKey, TValue>> _onAddRangeArgs = new GenericEventArg<IDictionary<TKey, TValue>>();
		private readonly GenericEventArg<IDictionary<TKey, TValue>> _onClearArgs = new GenericEventArg<IDictionary<TKey, TValue>>();
		private readonly GenericPairEventArgs<TKey, TValue> _onElementChangeArgs = new GenericPairEventArgs<TKey, TValue>();
		private readonly GenericPairEventArgs<TKey, TValue> _onRemoveArgs = new GenericPairEventArgs<TKey, TValue>();

		public readonly IGameEvent<GenericPairEventArgs<TKey, TValue>> OnAddItem =
			new GameEvent<GenericPairEventArgs<TKey, TValue>>();

		public readonly IGameEvent<GenericEventArg<IDictionary<TKey, TValue>>> OnAddRange =
			new GameEvent<GenericEventArg<IDictionary<TKey, TValue>>>();

		public readonly IGameEvent<GenericEventArg<IDictionary<TKey, TValue>>> OnClear =
			new GameEvent<GenericEventArg<IDictionary<TKey, TValue>>>();

		public readonly IGameEvent<GenericPairEventArgs<TKey, TValue>> OnElementChange =
			new GameEvent<GenericPairEventArgs<TKey, TValue>>();

		public readonly IGameEvent<GenericPairEventArgs<TKey, TValue>> OnRemoveItem =
			new GameEvent<GenericPairEventArgs<TKey, TValue>>();

		/// <summary>
		/// Setting a new key reports an added item, setting an existing one a changed element.
		/// </summary>
		public new TValue this[TKey key]
		{
			get => base[key];
			set
			{
				var exists = ContainsKey(key);
				base[key] = value;
				if (exists)
					Fire(OnElementChange, _onElementChangeArgs, key, value);
				else
					Fire(OnAddItem, _onAddItemArgs, key, value);
			}
		}

		/// <summary>
		/// A key added again takes the new value (a controller registers a view's id again when it refills the view).
		/// </summary>
		public new void Add(TKey key, TValue value)
		{
			base[key] = value;
			Fire(OnAddItem, _onAddItemArgs, key, value);
		}

		/// <summary>
		/// Adds every pair first, then reports them in one event. A duplicate key throws before
		/// the event, leaving the pairs before it added.
		/// </summary>
		public void AddRange(IDictionary<TKey, TValue> items)
		{
			foreach (var pair in items)
				base.Add(pair.Key, pair.Value);

			_onAddRangeArgs.Value = items;
			OnAddRange.Dispatch(this, _onAddRangeArgs);
		}

		public new bool Remove(TKey key)
		{
			if (!TryGetValue(key, out var value))
				return false;

			base.Remove(key);
			Fire(OnRemoveItem, _onRemoveArgs, key, value);
			return true;
		}

		/// <summary>
		/// Handlers receive a copy of the removed pairs.
		/// </summary>
		public new void Clear()
		{
			var removed = new Dictionary<TKey, TValue>(this);
			base.Clear();
			_onClearArgs.Value = removed;
			OnClear.Dispatch(this, _onClearArgs);
		}

		private void Fire(IGameEvent<GenericPairEventArgs<TKey, TValue>> gameEvent,
			GenericPairEventArgs<TKey, TValue> args, TKey key, TValue value)
		{
			args.SetContent(key, value);
			gameEvent.Dispatch(this, args);
		}
	}
}
