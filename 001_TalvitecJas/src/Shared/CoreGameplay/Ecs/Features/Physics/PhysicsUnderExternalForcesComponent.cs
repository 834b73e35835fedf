/*
 * Empty Entitas marker component whose presence is the only signal. It is marked ReplicateAdd for
 * the Init and Interpolation sets.
 */
using CodeGen.Replication.Attributes;
using Entitas;
using Entitas.CodeGeneration.Attributes;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics
{
    [ReplicateAdd("Init", "Interpolation")]
    [CodeGenerator.Attributes.Component(Cache = true)]
    public class PhysicsUnderExternalForcesComponent : IComponent
    {
    }
}
