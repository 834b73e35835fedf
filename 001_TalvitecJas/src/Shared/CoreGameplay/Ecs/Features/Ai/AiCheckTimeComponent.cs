/*
 * Client-only component that carries a single float field, timeSinceLastCheck.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai
{
    [Client]
    public class AiCheckTimeComponent : IComponent
    {
        public float timeSinceLastCheck;
    }
}
