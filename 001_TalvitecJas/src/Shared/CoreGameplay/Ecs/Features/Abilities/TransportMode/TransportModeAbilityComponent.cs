/*
 * Replicated transport mode settings shared by client, server and meta: duration, damage reduction
 * and radius, each created through the base Float() factory.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.TransportMode
{
    [Client]
    [Server]
    [Meta]
    public class TransportModeAbilityComponent : AutoReplicationBase
    {
        public FloatField duration;
        public FloatField damageReduction;
        public FloatField radius;

        public TransportModeAbilityComponent()
        {
            duration = Float();
            damageReduction = Float();
            radius = Float();
        }
    }
}
