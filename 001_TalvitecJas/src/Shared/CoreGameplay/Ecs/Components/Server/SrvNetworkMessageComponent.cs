/*
 * Network-context component pairing a PlayerId with a network peer; Cleanup nulls only the peer,
 * so PlayerId keeps its value.
 */
using Entitas;
using Talvitec.Jas.Shared.Model;
using Talvitec.Jas.Shared.Network;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Server
{
    [Network]
    public class SrvNetworkMessageComponent : IComponent, ICleanupComponent
    {
        public PlayerId PlayerId;
        public INetworkPeer Peer;

        public void Cleanup()
        {
            Peer = null;
        }
    }
}
