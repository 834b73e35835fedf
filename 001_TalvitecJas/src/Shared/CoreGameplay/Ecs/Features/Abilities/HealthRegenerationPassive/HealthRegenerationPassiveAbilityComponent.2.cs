/*
 * Config component for a passive regeneration ability. It holds a float tick interval, plus hit
 * points per tick and a segment count as unsigned fields, and is replicated in the Public and
 * Interpolation sets.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HealthRegenerationPassive
{
    [CodeGenerator.Attributes.Component(Cache = true), Config]
    [Constructor(nameof(RegenerateTickTime), nameof(RegenerateHitPointsPerTick), nameof(RegenerationSegments))]
    [Replicate("Public", "Interpolation")]
    public class HealthRegenerationPassiveAbilityComponent
    {
        public FloatField RegenerateTickTime;
        public UintField RegenerateHitPointsPerTick;
        public UintField RegenerationSegments;
    }
}
