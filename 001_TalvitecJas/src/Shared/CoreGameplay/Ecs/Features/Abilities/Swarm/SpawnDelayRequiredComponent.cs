/*
 * Server-only meta component holding one float value, which is created through the replication
 * base class's Float() factory when the component is constructed.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm
{
    [Server]
    [Meta]
    public class SpawnDelayRequiredComponent : AutoReplicationBase
    {
        public FloatField value;

        public SpawnDelayRequiredComponent()
        {
            value = Float();
        }
    }
}
