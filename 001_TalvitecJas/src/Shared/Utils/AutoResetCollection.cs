using System;
using System.Collections;
using System.Collections.Generic;

namespace Talvitec.Jas.Shared.Utils
{
    /// <summary>
    /// A disposable wrapper for collections that auto-resets them after allowing to work with them.
    /// The main purpose of this class is to allow usage of pooled collections via <c>using</c> keyword.
    /// </summary>
    public class AutoResetCollection<TCollection, TItem> : IEnumerable<TItem>, IDisposable
        where TCollection : IEnumerable<TItem>
    {
        /// <summary>
        /// add and clear are passed in so any collection type works without a common add/clear
        /// interface.
        /// </summary>
        public AutoResetCollection(
            TCollection 			collection, 
            Action<TCollection, TItem> 	add,
            Action<TCollection> 	clear)
        {
            this._collection = collection;
            this._add = add;
            this._clear = clear;
        }

        public void Add(TItem item) => this._add(this._collection, item);

        IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();
        public IEnumerator<TItem> GetEnumerator() => this._collection.GetEnumerator();

        /// <summary>
        /// Only clears the collection. It stays owned by whoever supplied it and can be reused
        /// after the using block.
        /// </summary>
        public void Dispose() => this._clear(this._collection);

        private readonly TCollection 			_collection;
        private readonly Action<TCollection, TItem> 	_add;
        private readonly Action<TCollection> 	_clear;
    }
}
