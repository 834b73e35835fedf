/*
 * Serializable config component holding one unsigned instant-damage amount. It is replicated in
 * the Public and Interpolation sets, like the weapon-level HermitDot settings.
 */
using System;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot
{
    [Serializable]
    [CodeGenerator.Attributes.Component(Cache = true), Config]
    [Constructor(nameof(InstantDamageAmount))]
    [Replicate("Public", "Interpolation")]
    public class HermitDotCharacterSettings
    {
        public UintField InstantDamageAmount;
    }
}
