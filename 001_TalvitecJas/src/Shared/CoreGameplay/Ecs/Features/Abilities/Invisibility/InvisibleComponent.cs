/*
 * Empty Entitas marker component whose presence is its only data. It is marked ReplicateAdd for
 * the Public and EffectView sets.
 */
using CodeGen.Replication.Attributes;
using Entitas;
using Entitas.CodeGeneration.Attributes;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Invisibility
{
    [ReplicateAdd("Public", "EffectView")]
    [CodeGenerator.Attributes.Component(Cache = true)]
    public class InvisibleComponent : IComponent
    {
    }
}
