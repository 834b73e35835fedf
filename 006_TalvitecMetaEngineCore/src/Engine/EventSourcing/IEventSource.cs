namespace Talvitec.Meta.Engine.Core.Engine.EventSourcing
{
    /// <summary>
    /// A part of the model that passes its changes as events to the context it is bound to, and
    /// applies replayed events to itself.
    /// </summary>
    public interface IEventSource
    {
        void Bind(EventsContext context);
        void Unbind();
        void Apply(IEvent @event);
    }
}
