/*
 * Behavior-tree action that copies the leading entries of inBeacons into outBeacons, creating the
 * output list on first use; it fails on an empty input.
 */
using BehaviorDesigner.Runtime.Tasks;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiActions;
using Talvitec.Jas.Shared.Collections;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Beacons
{
    [TaskCategory("JAS/Beacons")]
    public class AiTakeBeacons : AiEcsActionBase
    {
        public SharedListBeacons inBeacons;
        public SharedListBeacons outBeacons;

        public int count;

        protected override TaskStatus OnEcsActionUpdate()
        {
            var count = inBeacons.Value.count;
            if (count == 0) {
                return TaskStatus.Failure;
            }
            
            if (outBeacons.Value == null)
            {
                outBeacons.Value = new(10);
            }
            
            outBeacons.Value.Clear();

            // The local count is the input size and this.count the limit, so 5 inputs with limit 3
            // copy 3; a limit of 0 or less copies none yet succeeds.
            for (var i = 0; i < count && i < this.count; i++)
            {
                ref var beacon = ref inBeacons.Value.Get(i);
                outBeacons.Value.AddEntry(beacon);
            }

            return TaskStatus.Success;
        }
    }
}
