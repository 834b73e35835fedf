/*
 * Callback signature for a tag being removed from an item.
 */
namespace Talvitec.Meta.Engine.Core.Engine.Model
{
    internal delegate void OnItemTagRemoved(Tag tag, Item item);
}
