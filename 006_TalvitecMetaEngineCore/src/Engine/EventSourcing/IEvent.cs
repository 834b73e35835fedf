namespace Talvitec.Meta.Engine.Core.Engine.EventSourcing
{
    /// <summary>
    /// A change of the model, recorded in a transaction and applied to the event source at its
    /// path.
    /// </summary>
    public interface IEvent
    {
        T Accept<T>(IEventVisitor<T> visitor);
    }
}
