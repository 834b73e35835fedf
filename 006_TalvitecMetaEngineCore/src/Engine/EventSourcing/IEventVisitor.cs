/*
 * One visit per event kind, each giving a T, covering bundle value, character and item events.
 */
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Meta.Engine.Core.Engine.EventSourcing
{
    public interface IEventVisitor<out T>
    {
        T Visit(BundleValueRemovedEvent @event);
        T Visit(BundleSetValueEvent @event);
        T Visit(CharacterCreatedEvent @event);
        T Visit(ItemCreatedEvent @event);
        T Visit(ItemRemovedEvent @event);
    }
}
