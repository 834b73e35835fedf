/*
 * Empty Entitas marker component whose presence on an entity is its only data. It is marked
 * ReplicateAdd for the Init, EffectView and Interpolation sets.
 */
using CodeGen.Replication.Attributes;
using Entitas;
using Entitas.CodeGeneration.Attributes;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.PassiveShield
{
    [ReplicateAdd("Init", "EffectView", "Interpolation")]
    [CodeGenerator.Attributes.Component(Cache = true)]
    public class PassiveShieldComponent : IComponent
    {
    }
}
