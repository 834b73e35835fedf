/*
 * An event recording that a character was created, with its id and creation time; ToString prints
 * the time to the second with a 24-hour clock.
 */
using System;
using Talvitec.Meta.Engine.Core.Engine.EventSourcing;

namespace Talvitec.Meta.Engine.Core.Engine.Model
{
    public sealed class CharacterCreatedEvent : IEvent
    {
        // ReSharper disable once MemberCanBePrivate.Global
        public readonly DateTime CreatedAt;

        public readonly CharacterId Id;

        public CharacterCreatedEvent(CharacterId id, DateTime createdAt)
        {
            Id = id;
            CreatedAt = createdAt;
        }

        public T Accept<T>(IEventVisitor<T> visitor) =>
            visitor.Visit(this);

        public override string ToString() =>
            $"create_entity(id={Id},created_at={CreatedAt:yyyy-MM-dd HH:mm:ss})";
    }
}
