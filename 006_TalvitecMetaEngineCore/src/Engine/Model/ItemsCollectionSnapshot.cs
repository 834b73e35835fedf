/*
 * Read-only set of item snapshots keyed by item id. ItemsCollection.CreateSnapshot produces it and
 * the ItemsCollection constructor consumes it. Enumeration yields the snapshots in the
 * dictionary's value order.
 */
using System.Collections;
using System.Linq;
using Talvitec.Meta.Engine.Commons;
using System.Collections.Generic;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Meta.Engine.Core.Engine.Model
{
    public sealed class ItemsCollectionSnapshot : IEnumerable<ItemSnapshot>
    {
        /// <summary>
        /// Shared instance used when a player starts with no items.
        /// </summary>
        public static readonly ItemsCollectionSnapshot Empty =
            new ItemsCollectionSnapshot(Enumerable.Empty<ItemSnapshot>());

        private readonly IReadOnlyDictionary<ItemId, ItemSnapshot> _items;

        public ItemsCollectionSnapshot(IEnumerable<ItemSnapshot> items)
        {
            // ToDictionary throws ArgumentException when two snapshots share an id.
            _items = Ensure.NotNull(items, nameof(items)).ToDictionary(x => x.Id, x => x);
        }

        public ItemsCollectionSnapshot(IReadOnlyDictionary<ItemId, ItemSnapshot> items)
        {
            // Keeps the caller's dictionary reference without copying it, so later changes to that
            // dictionary show through.
            _items = Ensure.NotNull(items, nameof(items));
        }

        public int Count => _items.Count;

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<ItemSnapshot> GetEnumerator()
        {
            return _items.Values.GetEnumerator();
        }

        public Maybe<ItemSnapshot> FindBy(ItemId id)
        {
            Ensure.NotNull(id, nameof(id));
            return Maybe.FindBy(_items, id);
        }

        public override string ToString()
        {
            return $"ItemsCollectionSnapshot(items_count={_items.Count})";
        }
    }
}
