/*
 * Behaviour tree action that sets a shared float to zero and succeeds; it is the reset counterpart
 * of AiAddTime.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiActions;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Time
{
    [TaskCategory("JAS/Time")]
    public class AiResetTime : AiEcsActionBase
    {
        public SharedFloat time;

        protected override TaskStatus OnEcsActionUpdate()
        {
            time.Value = 0;
            return TaskStatus.Success;
        }
    }
}
