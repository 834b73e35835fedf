/*
 * Optional regeneration cap. When present, capacity replaces max health as the value both
 * regeneration systems fill up to and stop at.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Newtonsoft.Json;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration
{
    [Server]
    public class HealthRegenerationRestrictionComponent : AutoReplicationBase
    {
        public UintField capacity;

        public HealthRegenerationRestrictionComponent()
        {
            capacity = Uint();
        }
    }
}
