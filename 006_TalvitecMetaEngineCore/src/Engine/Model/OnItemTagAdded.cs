/*
 * Callback signature for a tag being added to an item.
 */
namespace Talvitec.Meta.Engine.Core.Engine.Model
{
    internal delegate void OnItemTagAdded(Tag tag, Item item);
}
