/*
 * Recycles objects through a stack: Get pops the most recently returned item or calls the create
 * delegate when empty, and Return runs the reset delegate before pushing. There is no size limit,
 * and an item returned twice is handed out twice.
 */
using System;
using System.Collections.Generic;

namespace Talvitec.Jas.Shared.Pools
{
    public class ObjectsPool<TItem>
    {
        private readonly Stack<TItem> _items = new Stack<TItem>();
        private readonly Func<TItem> _create;
        private readonly Action<TItem> _reset;

        public ObjectsPool(Func<TItem> create, Action<TItem> reset)
        {
            _reset = reset;
            _create = create;
        }

        public TItem Get()
        {
            if (_items.Count > 0)
            {
                return _items.Pop();
            }

            return _create();
        }

        public void Return(TItem item)
        {
            _reset(item);
            _items.Push(item);
        }
    }
}
