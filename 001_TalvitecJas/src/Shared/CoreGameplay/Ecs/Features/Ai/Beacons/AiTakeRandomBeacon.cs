/*
 * Behavior-tree action that picks a uniformly random beacon from inBeacons and stores its identity
 * in outBeacon, failing when the list is empty.
 */
using System;
using BehaviorDesigner.Runtime.Tasks;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiActions;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Beacons
{
    [TaskCategory("JAS/Beacons")]
    public class AiTakeRandomBeacon : AiEcsActionBase
    {
        public SharedListBeacons inBeacons;
        public SharedBeacon outBeacon;
        private readonly Random _random = new();

        protected override TaskStatus OnEcsActionUpdate()
        {
            var count = inBeacons.Value.count;
            if (count == 0) {
                return TaskStatus.Failure;
            }
            
            // Next(n) returns 0 to n-1, so e.g. 4 beacons give an index from 0 to 3.
            var index = _random.Next(inBeacons.Value.count);
            outBeacon.Value = inBeacons.Value.entries[index].beaconId;

            return TaskStatus.Success;
        }
    }
}
