using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.Entitas.CodeGeneration.Attributes;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Leaper
{
    [Client]
    public class LeaperRemoteTrackComponent: IComponent
    {
        /// <summary>
        /// The move behaviour kind last recorded for this entity.
        /// </summary>
        public PhysicsMoveBehaviourKind lastMoveBehaviourKind;
    }
}
