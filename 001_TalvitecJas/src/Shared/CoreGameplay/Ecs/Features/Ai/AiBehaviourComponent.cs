/*
 * Client component holding the AI controller attached to an entity.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai
{
    [Client]
    public class AiBehaviourComponent : IComponent
    {
        public IAiController controller;
    }
}
