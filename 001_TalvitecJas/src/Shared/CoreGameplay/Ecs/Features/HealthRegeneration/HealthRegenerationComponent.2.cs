/*
 * Config component giving a regeneration amount as unsigned health and its tick interval as a
 * float. It is replicated in the Public and Interpolation sets.
 */
using CodeGenerator.Attributes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.HealthRegeneration
{
    [Component(Cache = true), Config]
    [Constructor(nameof(Health), nameof(TickTime))]
    [Replicate("Public", "Interpolation")]
    public class HealthRegenerationComponent
    {
        public UintField Health;
        public FloatField TickTime;
    }
}
