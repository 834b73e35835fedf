/*
 * Event naming the id of a removed item; Accept routes it to the visitor's Visit overload for this
 * event type.
 */
using Talvitec.Meta.Engine.Core.Engine.EventSourcing;

namespace Talvitec.Meta.Engine.Core.Engine.Model
{
    public sealed class ItemRemovedEvent : IEvent
    {
        public readonly ItemId Id;

        public ItemRemovedEvent(ItemId id)
        {
            Id = id;
        }

        public T Accept<T>(IEventVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }
    }
}
