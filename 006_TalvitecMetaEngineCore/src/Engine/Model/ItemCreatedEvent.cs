/*
 * Event describing the creation of an item: its id, creation time and optional blueprint id.
 * Accept dispatches to the visitor's Visit overload for this type, so each handler picks its
 * behaviour by event type.
 */
using System;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.EventSourcing;

namespace Talvitec.Meta.Engine.Core.Engine.Model
{
    public sealed class ItemCreatedEvent : IEvent
    {
        public readonly Maybe<BlueprintId> BlueprintId;
        public readonly DateTime CreatedAt;
        public readonly ItemId Id;

        public ItemCreatedEvent(ItemId id, DateTime createdAt, Maybe<BlueprintId> blueprintId)
        {
            Id = id;
            CreatedAt = createdAt;
            BlueprintId = blueprintId;
        }

        public T Accept<T>(IEventVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }
    }
}
