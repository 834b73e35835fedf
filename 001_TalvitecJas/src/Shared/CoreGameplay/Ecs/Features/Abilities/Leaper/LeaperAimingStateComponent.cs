/*
 * Seconds left to aim before the leaper jumps, counted down by the aiming behaviour.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Leaper
{
    [Client]
    public class LeaperAimingStateComponent : IComponent
    {
        public float delay;
    }
}
