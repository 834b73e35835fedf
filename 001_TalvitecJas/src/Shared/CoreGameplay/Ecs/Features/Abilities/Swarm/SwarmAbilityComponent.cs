/*
 * Replicated swarm ability settings, shared by client, server and meta data. They cover activation
 * delay, targeting radius and height, health restoration (an absolute amount, a percent and a
 * delay) and a per-target cooldown, each held in a typed replication field.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm
{
    [Client]
    [Server]
    [Meta]
    public class SwarmAbilityComponent : AutoReplicationBase
    {
        public FloatField activationDelay;
        public FloatField targetingRadiusSqr;
        public FloatField targetingHeight;
        public IntField restoreHealthAbsolute;
        public FloatField restoreHealthPercent;
        public FloatField restoreHealthDelay;
        public FloatField cooldownPerTarget;

        /// <summary>
        /// Every field is created here through the base Float()/Int() factories; a field declared
        /// above but not initialised here would stay null.
        /// </summary>
        public SwarmAbilityComponent()
        {
            activationDelay = Float();
            targetingRadiusSqr = Float();
            targetingHeight = Float();
            restoreHealthAbsolute = Int();
            restoreHealthPercent = Float();
            restoreHealthDelay = Float();
            cooldownPerTarget = Float();
        }
    }
}
