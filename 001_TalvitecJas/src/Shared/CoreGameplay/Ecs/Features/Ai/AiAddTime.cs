/*
 * Behaviour tree action that adds the client frame delta from systemTime to a shared float on each
 * tick and always succeeds, so the float works as a running timer.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiActions;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai
{
    [TaskCategory("JAS/Time")]
    public class AiAddTime : AiEcsActionBase
    {
        public SharedFloat time;

        protected override TaskStatus OnEcsActionUpdate()
        {
            var delta = contexts.client.systemTime.Delta;
            time.Value += delta;
            return TaskStatus.Success;
        }
    }
}
