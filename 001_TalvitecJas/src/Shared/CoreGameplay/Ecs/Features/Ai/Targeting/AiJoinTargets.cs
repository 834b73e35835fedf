/*
 * Joins two target lists into outTargets: every entry of first, then every entry of second.
 * Nothing is de-duplicated, so a target present in both lists appears twice.
 */
using BehaviorDesigner.Runtime.Tasks;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiActions;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Targeting
{
    [TaskCategory("JAS/Targeting")]
    public class AiJoinTargets : AiEcsActionBase
    {
        public SharedListOfTargets first;
        public SharedListOfTargets second;
        public SharedListOfTargets outTargets;

        protected override TaskStatus OnEcsActionUpdate()
        {
            // The output is created with capacity 10 on first use and emptied before filling, so
            // it never keeps entries from an earlier run.
            outTargets.Value ??= new(10);
            outTargets.Value.Clear();

            for (var i = 0; i < first.Value.count; i++)
            {
                ref var target = ref first.Value.Get(i);
                outTargets.Value.AddEntry(target);
            }

            for (var i = 0; i < second.Value.count; i++)
            {
                ref var target = ref second.Value.Get(i);
                outTargets.Value.AddEntry(target);
            }

            return TaskStatus.Success;
        }
    }
}
