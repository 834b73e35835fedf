/*
 * Keeps a player's items, plus two lookup indexes: one by tag and one by blueprint. The collection
 * changes only through events. A creation method picks an id, passes an ItemCreatedEvent through
 * the bound events context, and then reads the item back, relying on Apply having built and
 * registered it. Remove passes an ItemRemovedEvent, which Apply handles by unregistering the item.
 * Ids from New() and NewFrom come from an integer sequence kept in the internals bundle, so the
 * counter is saved with the player's internals. RegisterItem and RemoveItem keep the id map, tag
 * index and blueprint lists in step, and attach or detach the item's tag-change handlers.
 */
using System.Collections.Generic;
using System.Linq;
using Talvitec.Meta.Engine.Commons;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.EventSourcing;

namespace Talvitec.Meta.Engine.Core.Engine.Model
{
    public sealed class ItemsCollection : IEventSource
    {
        /// <summary>
        /// Bundle key holding the item id counter inside the internals bundle. The characters
        /// collection receives the same bundle, so this key must not collide with other keys in it.
        /// </summary>
        private static readonly BundleKey ItemsIdSeqKey = (BundleKey)"__item_id_seq";
        private readonly GameConfig _gameConfig;
        private readonly IntSequence _itemIdSeq;
        private readonly Dictionary<ItemId, Item> _items;
        private readonly Dictionary<BlueprintId, List<Item>> _itemsByBlueprints;
        private readonly TagIndex<Item> _tagIndex;
        /// <summary>
        /// Set by IEventSource.Bind and cleared by Unbind. Creation, Remove and Apply all pass it
        /// on, so they need a bound context.
        /// </summary>
        private EventsContext _context;
        private static readonly EventPathPart ItemsPath = EventPathPart.ValueOf("items");

        public ItemsCollection(
            EventsContext context,
            GameConfig gameConfig,
            Bundle internals,
            ItemsCollectionSnapshot itemsSnapshot)
        {
            context.Bind(ItemsPath, this);
            _gameConfig = gameConfig;
            _itemIdSeq = new IntSequence(internals, ItemsIdSeqKey);
            _tagIndex = new TagIndex<Item>();
            _items = new Dictionary<ItemId, Item>();
            _itemsByBlueprints = new Dictionary<BlueprintId, List<Item>>();
            foreach (var itemSnapshot in itemsSnapshot)
            {
                // Restored items are registered directly rather than through an ItemCreatedEvent.
                var item = Item.Restore(_context, _gameConfig, itemSnapshot);
                RegisterItem(item);
            }
        }

        void IEventSource.Bind(EventsContext context)
        {
            _context = context;
        }

        void IEventSource.Unbind()
        {
            _context = null;
        }

        void IEventSource.Apply(IEvent @event)
        {
            switch (@event)
            {
                case ItemCreatedEvent e:
                    Item item;
                    // If the event carries a blueprint id that the game config does not contain,
                    // the item is still created, just without a blueprint, so it stays out of the
                    // blueprint index.
                    if (e.BlueprintId.TryGet(out var blueprintId)
                        && _gameConfig.Blueprints.TryGetById(blueprintId, out var blueprint))
                    {
                        item = Item.New(_context, e.Id, e.CreatedAt, Maybe.Some(blueprint));
                    }
                    else
                    {
                        item = Item.New(_context, e.Id, e.CreatedAt, Maybe.None<Blueprint>());
                    }

                    RegisterItem(item);
                    break;

                case ItemRemovedEvent e:
                    RemoveItem(e.Id);
                    break;

                default:
                    // Only creation and removal events are routed here; any other event type
                    // throws.
                    throw new MetaEngineException($"Unexpected event (type={@event.GetType()})");
            }
        }

        public Item New()
        {
            // Next() advances the stored counter, and the item id is built from that integer.
            var itemId = ItemId.ValueOf(_itemIdSeq.Next());
            return NewInternal(itemId, Maybe<BlueprintId>.None);
        }

        public Item NewFrom(BlueprintId blueprintId)
        {
            Ensure.NotNull(blueprintId, nameof(blueprintId));
            var blueprintOpt = _gameConfig.Blueprints.FindById(blueprintId);
            if (!blueprintOpt.TryGet(out var blueprint))
            {
                throw new MetaEngineException(
                    "Can't create item because blueprint with specified identifier does not found(blueprint_id="
                    + blueprintId.Value + ")");
            }

            // The blueprint was just found in the config, so the private overload skips checking
            // it again.
            return NewFrom(blueprint, false);
        }

        public Item NewFrom(Blueprint blueprint)
        {
            return NewFrom(blueprint, true);
        }

        private Item NewFrom(Blueprint blueprint, bool check)
        {
            Ensure.NotNull(blueprint, nameof(blueprint));
            // The check is by id only: any Blueprint whose id is present in the config passes.
            if (check && !_gameConfig.Blueprints.FindById(blueprint.Id).HasValue)
            {
                throw new MetaEngineException(
                    "Can't create item because blueprint with specified identifier does not found(blueprint_id="
                    + blueprint.Id.Value + ")");
            }

            var itemId = ItemId.ValueOf(_itemIdSeq.Next());
            return NewInternal(itemId, Maybe.Some(blueprint.Id));
        }

        public Item New(string id)
        {
            Ensure.NotBlank(id, nameof(id));
            // The id is chosen by the caller; NewInternal throws if it is already in use.
            return NewInternal(ItemId.ValueOf(id), Maybe<BlueprintId>.None);
        }

        public void Remove(ItemId id)
        {
            Ensure.NotNull(id, nameof(id));
            if (!_items.TryGetValue(id, out var item))
            {
                throw new MetaEngineException("Item not found");
            }

            // The removal event goes out first, and then the item is unbound from the same
            // context; both steps need _context to be set.
            _context.Pass(new ItemRemovedEvent(id));
            item.Unbind(_context);
        }

        public Maybe<Item> FindById(ItemId id)
        {
            Ensure.NotNull(id, nameof(id));
            return Maybe.FindBy(_items, id);
        }

        public IEnumerable<Item> FindByTag(Tag tag)
        {
            // Returns the tag index's own set, which keeps changing as tags are added or removed.
            return _tagIndex.FindBy(tag);
        }

        /// <summary>
        /// Returns the internal list itself, so it reflects later creations and removals. A
        /// blueprint whose items have all been removed keeps an empty list here.
        /// </summary>
        public IEnumerable<Item> FindByBlueprintId(BlueprintId id)
        {
            if (_itemsByBlueprints.TryGetValue(id, out var items))
            {
                return items;
            }

            return Enumerable.Empty<Item>();
        }

        public ItemsCollectionSnapshot CreateSnapshot()
        {
            // Each live item makes its own snapshot; the resulting collection is keyed by item id.
            return new ItemsCollectionSnapshot(_items.Values.Select(x => x.CreateSnapshot()));
        }

        private void RegisterItem(Item item)
        {
            // Dictionary.Add throws on a duplicate id, so a creation event for an existing id
            // fails here.
            _items.Add(item.Id, item);

            foreach (var tag in item.Tags)
            {
                AddItemToTagIndex(tag, item);
            }

            if (item.Blueprint.TryGet(out var blueprint))
            {
                if (!_itemsByBlueprints.TryGetValue(blueprint.Id, out var itemsByBlueprint))
                {
                    itemsByBlueprint = new List<Item>();
                    _itemsByBlueprints.Add(blueprint.Id, itemsByBlueprint);
                }

                itemsByBlueprint.Add(item);
            }

            // These subscriptions keep the tag index current when an item's tags change after
            // registration; RemoveItem detaches them.
            item.OnTagAdded += AddItemToTagIndex;
            item.OnTagRemoved += RemoveItemFromTagIndex;
        }

        private void RemoveItem(ItemId id)
        {
            // An unknown id is ignored, so a repeated removal does nothing.
            if (!_items.Remove(id, out var item))
            {
                return;
            }

            foreach (var tag in item.Tags)
            {
                RemoveItemFromTagIndex(tag, item);
            }

            if (item.Blueprint.TryGet(out var blueprint) && _itemsByBlueprints.TryGetValue(blueprint.Id, out var items))
            {
                items.Remove(item);
            }

            item.OnTagAdded -= AddItemToTagIndex;
            item.OnTagRemoved -= RemoveItemFromTagIndex;
        }

        private void AddItemToTagIndex(Tag tag, Item item)
        {
            _tagIndex.Add(tag, item);
        }

        private void RemoveItemFromTagIndex(Tag tag, Item item)
        {
            _tagIndex.Remove(tag, item);
        }

        private Item NewInternal(ItemId id, Maybe<BlueprintId> blueprintId)
        {
            if (_items.ContainsKey(id))
            {
                throw new MetaEngineException($"Specified item id is not unique (item_id={id})");
            }

            // The creation time is read here and carried inside the event, and Apply builds the
            // item from e.CreatedAt, so replay reuses the recorded time instead of reading the
            // clock again.
            var createdAt = Clock.Now;
            _context.Pass(new ItemCreatedEvent(id, createdAt, blueprintId));
            // The indexer throws KeyNotFoundException unless Apply has registered the item by the
            // time Pass returns.
            return _items[id];
        }
    }
}
