/*
 * Holds the passive regeneration parameters as AutoReplicationBase fields, marked for server and
 * client; the constructor creates all three fields through the base helpers so EnrichMetaData can
 * write their values.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Utils;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HealthRegenerationPassive
{
    [Server, Client]
    public class HealthRegenerationPassiveAbilityComponent : AutoReplicationBase
    {
        public FloatField regenerateTickTime;
        public UintField regenerateHitPointsPerTick;
        public UintField regenerationSegments;

        public HealthRegenerationPassiveAbilityComponent()
        {
            regenerateTickTime = Float();
            regenerateHitPointsPerTick = Uint();
            regenerationSegments = Uint();
        }
    }
}
