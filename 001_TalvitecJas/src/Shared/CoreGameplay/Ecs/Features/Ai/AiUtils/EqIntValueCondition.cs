/*
 * Behavior-tree condition that succeeds when the two shared ints hold equal values and fails
 * otherwise; it needs no ECS setup.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using JetBrains.Annotations;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiUtils
{
    [UsedImplicitly]
    [TaskCategory("JAS")]
    public class EqIntValueCondition : Conditional
    {
        [UsedImplicitly]
        public SharedInt x;

        [UsedImplicitly]
        public SharedInt y;

        public override TaskStatus OnUpdate()
        {
            if (x.Value != y.Value)
            {
                return TaskStatus.Failure;
            }

            return TaskStatus.Success;
        }
    }
}
