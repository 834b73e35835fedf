/*
 * Config component whose four fields are raw uint and float values rather than the wrapped field
 * types other configs use. They hold the initial and maximum shield hit points, a time without
 * moving and a speed threshold, replicated in Init and Interpolation.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.PassiveShield
{
    [CodeGenerator.Attributes.Component(Cache = true), Config]
    [Constructor(
        nameof(InitialHitPoints),
        nameof(MaxHitPoints),
        nameof(TimeWithoutMove),
        nameof(SpeedThreshold)
    )]
    [Replicate("Init", "Interpolation")]
    public class PassiveShieldActivationSettingsComponent
    {
        public uint InitialHitPoints;
        public uint MaxHitPoints;
        public float TimeWithoutMove;
        public float SpeedThreshold;
    }
}
