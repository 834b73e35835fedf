// Stand-in for Behavior Designer's BehaviorDesigner.Runtime.Tasks.Wait: runs for waitTime seconds of game time, then
// succeeds.
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    public class Wait : Action
    {
        public SharedFloat waitTime = new SharedFloat { Value = 1f };

        private float _endTime;

        public override void OnStart()
        {
            _endTime = Time.time + waitTime.Value;
        }

        public override TaskStatus OnUpdate()
        {
            return Time.time < _endTime ? TaskStatus.Running : TaskStatus.Success;
        }
    }
}
