/*
 * Sealed, cached component holding one PhysicsMoveBehaviourKind value. It is replicated in the
 * Public, EffectView and Interpolation sets.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics
{
    [CodeGenerator.Attributes.Component(Cache = true)]
    [Constructor(nameof(PhysicsMoveBehaviourComponent.BehaviourKind))]
    [Replicate("Public", "EffectView", "Interpolation")]
    public sealed class PhysicsMoveBehaviourComponent
    {
        public PhysicsMoveBehaviourKind BehaviourKind;
    }
}
