/*
 * Server-side auto-replicated marker on a character, naming the beacon it currently stands in.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Beacons
{
    [Server]
    public class InvaderComponent : AutoReplicationBase
    {
        public UintField beaconId;

        public InvaderComponent()
        {
            beaconId = Uint();
        }
    }
}
