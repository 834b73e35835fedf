namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Services.SystemEvents
{
    /// <summary>
    /// Handles each kind of system event.
    /// </summary>
    public interface ICcgSystemEventVisitor
    {
        void Visit(CcgClientConnected @event);

        void Visit(CcgClientDisconnected @event);

        void Visit(CcgNetworkEvent @event);
    }
}
