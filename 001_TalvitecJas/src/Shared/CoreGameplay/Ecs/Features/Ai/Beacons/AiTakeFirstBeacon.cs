/*
 * Behavior-tree action that stores the identity of the first beacon in inBeacons into outBeacon,
 * failing when the list is empty; which beacon is first depends on how the list was filled.
 */
using BehaviorDesigner.Runtime.Tasks;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiActions;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Beacons
{
    [TaskCategory("JAS/Beacons")]
    public class AiTakeFirstBeacon : AiEcsActionBase
    {
        public SharedListBeacons inBeacons;
        public SharedBeacon outBeacon;

        protected override TaskStatus OnEcsActionUpdate()
        {
            var count = inBeacons.Value.count;
            if (count == 0) {
                return TaskStatus.Failure;
            }
            
            outBeacon.Value = inBeacons.Value.entries[0].beaconId;

            return TaskStatus.Success;
        }
    }
}
