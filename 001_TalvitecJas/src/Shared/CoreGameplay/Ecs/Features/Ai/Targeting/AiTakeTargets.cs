/*
 * Behavior-tree action that copies the first count targets of a shared list into another shared
 * list, keeping their order.
 */
using BehaviorDesigner.Runtime.Tasks;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiActions;
using Talvitec.Jas.Shared.Collections;

////////////////////////////////////////////////////////////
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Targeting
////////////////////////////////////////////////////////////
{
    [TaskCategory("JAS/Targeting")]
    public class AiTakeTargets : AiEcsActionBase
    {
        public SharedListOfTargets inTargets;
        public SharedListOfTargets outTargets;
        public int count;

        protected override TaskStatus OnEcsActionUpdate()
        {
            // Fails on empty input and leaves the previous output untouched. A count of zero or
            // less still succeeds, with an empty output.
            if (inTargets.Value.count == 0)
            {
                return TaskStatus.Failure;
            }

            // Created once with capacity ten and cleared on each run.
            outTargets.Value ??= new CollectionOfStructs<AiTarget>(10);
            outTargets.Value.Clear();
            for (var i = 0; i < inTargets.Value.count && i < count; i++)
            {
                ref var target = ref inTargets.Value.Get(i);
                outTargets.Value.AddEntry(target);
            }

            return TaskStatus.Success;
        }
    }
}
