/*
 * Payload-free system event for a client disconnect; Accept routes it to the visitor, and Recycle
 * does nothing.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Services.SystemEvents
{
    public class CcgClientDisconnected : ICcgSystemEvent
    {
        public void Accept(ICcgSystemEventVisitor visitor) =>
            visitor.Visit(this);

        public void Recycle() { }
    }
}
