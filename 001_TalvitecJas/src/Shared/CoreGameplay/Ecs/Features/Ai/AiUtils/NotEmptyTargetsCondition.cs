/*
 * Behavior-tree condition that succeeds when the shared target list's count is not zero, and fails
 * otherwise.
 */
using BehaviorDesigner.Runtime.Tasks;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Targeting;
using JetBrains.Annotations;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiUtils
{
    [UsedImplicitly]
    [TaskCategory("JAS")]
    public class NotEmptyTargetsCondition : Conditional
    {
        [UsedImplicitly]
        public SharedListOfTargets targets;

        public override TaskStatus OnUpdate()
        {
            if (targets.Value.count != 0)
            {
                return TaskStatus.Success;
            }

            return TaskStatus.Failure;
        }
    }
}
