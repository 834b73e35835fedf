/*
 * Delay countdown shared by all three delay components, so one check can decrement any of them.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes
{
    public class ProcessDelayComponentBase : IComponent
    {
        public float seconds;
    }

    [Client, Server]
    public class ProcessDelayComponent : ProcessDelayComponentBase
    {
    }
}
