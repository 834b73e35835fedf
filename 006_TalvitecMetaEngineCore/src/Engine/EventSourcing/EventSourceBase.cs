/*
 * Base for objects whose state changes only through events: Pass sends an event to the bound
 * EventsContext, which routes it through the registry back to Apply. A source is bound to at most
 * one context at a time, and binding twice, unbinding while unbound or passing while unbound all
 * throw.
 */
using Talvitec.Meta.Engine.Commons;

namespace Talvitec.Meta.Engine.Core.Engine.EventSourcing
{
    public abstract class EventSourceBase: IEventSource
    {
        EventsContext _context;
        
        protected abstract void Apply(IEvent @event);

        void IEventSource.Bind(EventsContext context)
        {
            Ensure.NotNull(context, nameof(context));

            if (_context != null)
            {
                throw new MetaEngineException("Unexpected bind. " + GetType().Name + " already bind to other context.");
            }
            _context = context;
            // Runs the subclass hook after the context is stored, so Pass already works inside it.
            Bind(context);
        }

        void IEventSource.Unbind()
        {
            if (_context == null)
            {
                throw new MetaEngineException("Unexpected unbind." + GetType().Name + " context already detached.");
            }
            _context = null;
        }

        void IEventSource.Apply(IEvent @event)
        {
            Apply(@event);
        }

        protected void Pass(IEvent @event)
        {
            if (_context == null)
            {
                throw new MetaEngineException("Unexpected pass." + GetType().Name + " in readonly mode.");
            }
            _context.Pass(@event);
        }

        protected virtual void Bind(EventsContext context)
        {
        }
    }
}
