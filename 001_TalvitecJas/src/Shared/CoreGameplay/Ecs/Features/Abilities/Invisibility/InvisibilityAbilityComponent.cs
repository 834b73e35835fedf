/*
 * Config component with three float timings, an activation delay and two durations. It is
 * replicated in Public and Interpolation, and the Constructor attribute names them in declaration
 * order.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Invisibility
{
    [CodeGenerator.Attributes.Component(Cache = true), Config]
    [Constructor(nameof(ActivationDelay), nameof(FirstDuration), nameof(SecondDuration))]
    [Replicate("Public", "Interpolation")]
    public class InvisibilityAbilityComponent
    {
        public FloatField ActivationDelay;

        public FloatField FirstDuration;

        public FloatField SecondDuration;
    }
}
