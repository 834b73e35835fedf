/*
 * Network-context component holding a single network message.
 */
using Entitas;
using Talvitec.Jas.Shared.Network;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Components {
    [Network]
    public class NetworkMessageComponent : IComponent {
        public INetworkMessage Message;
    }
}
