/*
 * Events-context component that carries one CcgActorId, named killerActor.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using Talvitec.Meta.Engine.Core;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage
{
    [Events]
    public class BossDefeatedEventComponent : IComponent
    {
        public CcgActorId killerActor;
    }
}
