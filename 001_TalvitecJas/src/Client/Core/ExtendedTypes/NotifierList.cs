/*
 * List that raises a game event after each change made through its own add, insert, range add,
 * indexed set, remove and clear members. These hide the List<T> members with new rather than
 * override, so changes made through a List<T> reference raise nothing; only IList.RemoveAt is
 * rerouted explicitly. Each event reuses one argument object that is overwritten before every
 * dispatch, so a handler should read it during the call and not keep it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Talvitec.Jas.Client.Core.EventsSystem;

namespace Talvitec.Jas.Client.Core.ExtendedTypes
{
	public class NotifierList<T> : List<T>, IList
	{
        #region Fields

        private readonly GenericPairEventArgs<int, T> _onAddItemArgs;

        private readonly GenericEventArg<IEnumerable<T>> _onAddRangeArgs;

        private readonly GenericEventArg<IEnumerable<T>> _onClearArgs;

        private readonly GenericPairEventArgs<int, T> _onElementChangeArgs;

        private readonly GenericPairEventArgs<int, T> _onRemoveArgs;

        /// <summary>
        /// Reported as the sender of every dispatch; set to this list.
        /// </summary>
        private readonly object _sender;

        #endregion

        #region Events
        public readonly IGameEvent<GenericPairEventArgs<int, T>> OnAddItem =
            new GameEvent<GenericPairEventArgs<int, T>>();

        public readonly IGameEvent<GenericEventArg<IEnumerable<T>>> OnAddRange =
            new GameEvent<GenericEventArg<IEnumerable<T>>>();

        public readonly IGameEvent<GenericEventArg<IEnumerable<T>>> OnClear =
            new GameEvent<GenericEventArg<IEnumerable<T>>>();

        public readonly IGameEvent<GenericPairEventArgs<int, T>> OnElementChange =
            new GameEvent<GenericPairEventArgs<int, T>>();

        public readonly IGameEvent<GenericPairEventArgs<int, T>> OnRemoveItem =
            new GameEvent<GenericPairEventArgs<int, T>>();

        #endregion

        #region Constructors

        public NotifierList() : base()
        {
            _onAddRangeArgs = new GenericEventArg<IEnumerable<T>>();
            _onClearArgs = new GenericEventArg<IEnumerable<T>>();
            _onAddItemArgs = new GenericPairEventArgs<int, T>();
            _onElementChangeArgs = new GenericPairEventArgs<int, T>();
            _onRemoveArgs = new GenericPairEventArgs<int, T>();
            _sender = this;
        }
        #endregion
        /// <summary>
        /// Fires OnElementChange on every assignment, even when the new value equals the old one.
        /// </summary>
        public new T this[int index]
        {
            get => base[index];
            set
            {
                base[index] = value;
                FireOnElementChange(value, index);
            }
        }

        #region Methods

        /// <summary>
        /// Handlers receive the caller's own list, not a copy, so later changes to it show up in
        /// the reported items.
        /// </summary>
        public new void AddRange(List<T> collection)
        {
            base.AddRange(collection);
            FireOnAddRange(collection);
        }

        public new void AddRange(IEnumerable<T> collection)
        {
            // Materialises the sequence once, so a lazy query is enumerated a single time and the
            // added and reported items are the same snapshot.
            var list = collection.ToList();
            base.AddRange(list);
            FireOnAddRange(list);
        }

        /// <summary> Добавление из другого такого же списка, дабы избежать ToList() </summary>
        /// <param name="collection"></param>
        public void AddRange(NotifierList<T> collection)
        {
            base.AddRange(collection);
            FireOnAddRange(collection);
        }

        public new void Add(T item)
        {
            base.Add(item);
            // After Add the item sits in the last slot, so with three items before the call the
            // reported index is 3.
            FireOnAddItem(item, Count - 1);
        }

        public new void Clear()
        {
            if (OnClear != null)
            {
                // Copies the contents first so OnClear handlers still see the items that were
                // removed.
                var list = new List<T>(Count);
                list.AddRange(this);
                base.Clear();
                FireOnClear(list);
            }
            else
                base.Clear();
        }

        public new bool Remove(T item)
        {
            var containsItem = Contains(item);

            if (containsItem)
            {
                // IndexOf and Remove both act on the first equal item: for [a, b, a], Remove(a)
                // reports index 0 and leaves [b, a].
                var index = IndexOf(item);
                base.Remove(item);
                FireOnRemoveItem(item, index);
            }

            return containsItem;
        }

        public new void Insert(int index, T item)
        {
            base.Insert(index, item);
            FireOnAddItem(item, index);
        }

        public new void RemoveAt(int index)
        {
            // Reads the element before removal so the event can report what was at the index; an
            // out-of-range index throws here before anything changes.
            var removeElement = this[index];
            base.RemoveAt(index);
            FireOnRemoveItem(removeElement, index);
        }

        /// <summary>
        /// Routes non-generic IList callers to the notifying RemoveAt instead of the List&lt;T&gt;
        /// one.
        /// </summary>
        void IList.RemoveAt(int index) => RemoveAt(index);
        #endregion

        private void FireOnAddItem(T item, int index)
        {
            _onAddItemArgs.Key = index;
            _onAddItemArgs.Value = item;
            OnAddItem.Dispatch(_sender, _onAddItemArgs);
        }

        private void FireOnRemoveItem(T item, int index)
        {
            _onRemoveArgs.Key = index;
            _onRemoveArgs.Value = item;
            OnRemoveItem.Dispatch(_sender, _onRemoveArgs);
        }

        private void FireOnAddRange(IEnumerable<T> items)
        {
            _onAddRangeArgs.Value = items;
            OnAddRange.Dispatch(_sender, _onAddRangeArgs);
        }

        private void FireOnElementChange(T item, int index)
        {
            _onElementChangeArgs.Key = index;
            _onElementChangeArgs.Value = item;
            OnElementChange.Dispatch(_sender, _onElementChangeArgs);
        }

        private void FireOnClear(IEnumerable<T> items)
        {
            _onClearArgs.Value = items;
            OnClear.Dispatch(_sender, _onClearArgs);
        }
    }
}
