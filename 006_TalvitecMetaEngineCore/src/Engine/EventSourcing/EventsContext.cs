/*
 * Pairs an EventsRegistry with one EventPath so code can pass events and attach child sources
 * relative to that path. Bind first registers the source under path/part in the registry and then
 * hands it a child context; Next moves to a child path without registering anything.
 */
using Talvitec.Meta.Engine.Commons;

namespace Talvitec.Meta.Engine.Core.Engine.EventSourcing
{
    public sealed class EventsContext
    {
        readonly EventPath _path;
        readonly EventsRegistry _registry;

        public EventsContext(EventsRegistry registry, EventPath path)
        {
            _path = path;
            _registry = registry;
        }

        public string Id => _path.ToString();

        public static EventsContext Root(EventsRegistry registry)
        {
            return new EventsContext(registry, EventPath.Root);
        }

        public void Pass(IEvent @event)
        {
            Ensure.NotNull(@event, nameof(@event));

            _registry.Pass(_path, @event);
        }

        public EventsContext Bind(EventPathPart part, IEventSource source)
        {
            var path = EventPath.Combine(_path, part);
            var bindingContext = new EventsContext(_registry, path);
            _registry.Bind(path, source);
            source.Bind(bindingContext);
            return bindingContext;
        }

        public void Unbind(EventPathPart part)
        {
            var path = EventPath.Combine(_path, part);
            // The registry throws if nothing is bound at the combined path.
            _registry.Unbind(path);
        }

        public EventsContext Next(EventPathPart child)
        {
            // Passing events from the returned context needs a source already bound at that path.
            return new EventsContext(_registry, _path / child);
        }
    }
}
