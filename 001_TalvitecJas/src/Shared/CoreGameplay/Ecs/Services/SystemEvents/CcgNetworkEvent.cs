/*
 * System event that wraps a received network message. Accept routes it to the visitor, and Recycle
 * forwards to the wrapped message, so recycling the event also recycles the message.
 */
using Talvitec.Jas.Shared.Network;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Services.SystemEvents
{
    public class CcgNetworkEvent : ICcgSystemEvent
    {
        public INetworkMessage NetMessage { get; }

        public CcgNetworkEvent(INetworkMessage message) {
            NetMessage = message;
        }

        public void Accept(ICcgSystemEventVisitor visitor) =>
            visitor.Visit(this);

        public void Recycle() {
            NetMessage.Recycle();
        }
    }
}
