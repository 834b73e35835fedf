/*
 * Server component holding a network peer; Cleanup sets the reference to null.
 */
using Entitas;
using Talvitec.Jas.Shared.Network;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Server
{
    [Server]
    public class SrvClientPeerComponent : IComponent, ICleanupComponent
    {
        public INetworkPeer value;

        public void Cleanup()
        {
            value = null;
        }
    }
}
