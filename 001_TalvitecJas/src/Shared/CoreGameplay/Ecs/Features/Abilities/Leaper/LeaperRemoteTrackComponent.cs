/*
 * Client-side record of one physics move behaviour kind, held in lastMoveBehaviourKind.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Leaper
{
    [Client]
    public class LeaperRemoteTrackComponent: IComponent
    {
        public PhysicsMoveBehaviourKind lastMoveBehaviourKind;
    }
}
