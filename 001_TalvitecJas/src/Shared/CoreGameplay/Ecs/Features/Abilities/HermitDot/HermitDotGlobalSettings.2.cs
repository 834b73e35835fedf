/*
 * Config component grouping timing and scaling values: seconds for the accumulation timeout,
 * instant damage delay, dot duration and dot tick length, plus a percentage and a list of
 * coefficients. It is replicated in Init and Interpolation, while the per-character and per-weapon
 * HermitDot settings use Public.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot
{
    [CodeGenerator.Attributes.Component(Cache = true), Config]
    [Constructor(
        nameof(DamageAccumulationTimeoutSeconds),
        nameof(InstantDamageDelaySeconds),
        nameof(InstantDamageCoefficients),
        nameof(DotDurationSeconds),
        nameof(DotTickDurationSeconds),
        nameof(DotPercentFromInstanceDamage)
    )]
    [Replicate("Init", "Interpolation")]
    public class HermitDotGlobalSettings
    {
        public FloatField DamageAccumulationTimeoutSeconds;
        public FloatField InstantDamageDelaySeconds;
        /// <summary>
        /// Unlike the single-value wrapped fields around it, this holds a list of floats, so it can
        /// carry several coefficients.
        /// </summary>
        public ListOfFloat InstantDamageCoefficients;
        public FloatField DotDurationSeconds;
        public FloatField DotTickDurationSeconds;
        public FloatField DotPercentFromInstanceDamage;
    }
}
