/*
 * Init-replicated component relating two entity ids, a parent and a target, to a float speed
 * factor. The Constructor attribute takes them in that same order.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics
{
    [CodeGenerator.Attributes.Component(Cache = true)]
    [Constructor(
        nameof(PhysicsMoveSpeedFactorComponent.Parent),
        nameof(PhysicsMoveSpeedFactorComponent.Target),
        nameof(PhysicsMoveSpeedFactorComponent.SpeedFactor)
    )]
    [Replicate("Init", "Interpolation")]
    public class PhysicsMoveSpeedFactorComponent
    {
        public CcgEntityId Parent;
        public CcgEntityId Target;
        public float SpeedFactor;
    }
}
