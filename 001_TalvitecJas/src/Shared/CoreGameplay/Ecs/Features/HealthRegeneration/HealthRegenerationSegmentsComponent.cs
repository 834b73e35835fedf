/*
 * Holds two int fields, max and current. They are created in the constructor through the
 * AutoReplicationBase Int helper, the same way the other regeneration components build their
 * fields.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Newtonsoft.Json;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration
{
    [Server]
    public class HealthRegenerationSegmentsComponent : AutoReplicationBase
    {
        public IntField max;
        public IntField current;
        
        public HealthRegenerationSegmentsComponent()
        {
            max = Int();
            current = Int();
        }
    }
}
