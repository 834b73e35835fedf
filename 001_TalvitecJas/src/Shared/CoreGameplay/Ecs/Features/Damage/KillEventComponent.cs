/*
 * Event component naming the killer actor, the victim actor and the victim entity.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage
{
    [Events]
    public class KillEventComponent : IComponent
    {
        public CcgActorId killerActor;
        public CcgActorId victimActor;
        public CcgEntityId victimEntity;
    }
}
