/*
 * Treats an item as a stack whose size is an integer stored under "__count" in its data, with a
 * missing key meaning zero. Granting finds the existing stack, either by explicit item id or by
 * blueprint, and adds to its count; if there is none, it creates the item with the given count.
 */
using System.Linq;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Commons;

namespace Talvitec.Meta.Engine.Core.Engine.Model
{
    public static class StackableItemExtentions
    {
        private static readonly BundleKey CountKey = (BundleKey)"__count";

        public static int GetStackSize(this IItem item)
        {
            // Reads through IItem.Self, so it works on both live items and ItemSnapshot.
            Maybe<BundleValue> foundCount = item.Self.Find(CountKey);
            return foundCount.Map(x => x.AsInt()).GetOrElse(0);
        }

        public static Item GrantStackableItem(this ItemsCollection items, string id, int count = 1)
        {
            var itemId = ItemId.ValueOf(id);
            if (items.FindById(itemId).TryGet(out var item))
            {
                // Example: a stack holding 3 that is granted 2 ends up at 5.
                Maybe<BundleValue> foundCount = item.Find(CountKey);
                var oldCount = foundCount.Map(x => x.AsInt()).GetOrElse(0);
                item[CountKey] = oldCount + count;
                return item;
            }

            item = items.New(id);
            item[CountKey] = count;
            return item;
        }

        public static Item GrantStackableItem(this ItemsCollection items, BlueprintId id, int count = 1)
        {
            var foundItems = items.FindByBlueprintId(id).ToList();
            // A blueprint may have at most one item to be used as a stack; finding more is an
            // error.
            if (foundItems.Count > 1)
            {
                throw new MetaEngineException(
                    $"Can't interacts with item as stackable item. More then one item were found (blueprint_id={id.Value},"
                    + $"found_items_count={foundItems.Count})");
            }

            if (foundItems.Count == 1)
            {
                var item = foundItems[0];
                Maybe<BundleValue> foundCount = item.Find(CountKey);
                var oldCount = foundCount.Map(x => x.AsInt()).GetOrElse(0);
                item[CountKey] = oldCount + count;
                return item;
            }

            // NewFrom throws if the blueprint id is not in the game config.
            var newItem = items.NewFrom(id);
            newItem[CountKey] = count;
            return newItem;
        }
    }
}
