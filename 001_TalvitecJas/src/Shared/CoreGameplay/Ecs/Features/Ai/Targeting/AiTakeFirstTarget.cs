/*
 * Writes the id of the list's first entry to outTarget, so after AiOrderTargets it picks the
 * top-ranked target. An empty list fails and leaves outTarget unchanged.
 */
using BehaviorDesigner.Runtime.Tasks;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiActions;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Targeting
{
    [TaskCategory("JAS/Targeting")]
    public class AiTakeFirstTarget : AiEcsActionBase
    {
        public SharedListOfTargets inTargets;
        public SharedTarget outTarget;

        protected override TaskStatus OnEcsActionUpdate()
        {
            if (inTargets.Value.count == 0)
            {
                return TaskStatus.Failure;
            }

            outTarget.Value = inTargets.Value.entries[0].targetId;
            return TaskStatus.Success;
        }
    }
}
