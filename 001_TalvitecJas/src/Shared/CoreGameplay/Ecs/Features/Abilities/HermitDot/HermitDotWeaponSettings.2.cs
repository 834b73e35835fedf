/*
 * Config component holding one unsigned incoming-damage accumulation threshold. It is replicated
 * in Public and Interpolation alongside the character-level HermitDot settings.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot
{
    [CodeGenerator.Attributes.Component(Cache = true), Config]
    [Constructor(nameof(IncomingDamageAccumulationThreshold))]
    [Replicate("Public", "Interpolation")]
    public class HermitDotWeaponSettings
    {
        public UintField IncomingDamageAccumulationThreshold;
    }
}
