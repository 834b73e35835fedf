/*
 * Per-entity regeneration settings. The health field is the amount added per tick before any
 * boost, and tickTime is the tick period given to TimeUtils.CalcTicks. Both fields are created in
 * the constructor.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network;
using Newtonsoft.Json;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration
{
    [Client]
    [Server]
    public class HealthRegenerationComponent : AutoReplicationBase
    {
        public UintField health;
        public FloatField tickTime;

        public HealthRegenerationComponent()
        {
            health = Uint();
            tickTime = Float();
        }
    }
}
