/*
 * Pairs an event with its path in one read-only value, the unit that event registries and
 * transactions carry.
 */
namespace Talvitec.Meta.Engine.Core.Engine.EventSourcing
{
    public struct EventEnvelope
    {
        public readonly EventPath Path;
        public readonly IEvent Event;

        public EventEnvelope(EventPath path, IEvent @event)
        {
            Path = path;
            Event = @event;
        }
    }
}
