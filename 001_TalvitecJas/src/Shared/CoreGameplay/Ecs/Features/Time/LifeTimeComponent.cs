/*
 * Per-entity age in seconds, which the lifetime system adds to every frame.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Time
{
    [Client]
    [Server]
    public class LifeTimeComponent : IComponent
    {
        public float value;
    }
}
