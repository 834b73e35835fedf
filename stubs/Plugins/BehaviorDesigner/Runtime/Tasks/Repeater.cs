// Stand-in for Behavior Designer's BehaviorDesigner.Runtime.Tasks.Repeater: runs its child again each tick, for good while
// repeatForever is set (otherwise it ends with the child).
namespace BehaviorDesigner.Runtime.Tasks
{
    public class Repeater : ParentTask
    {
        public SharedBool repeatForever = new SharedBool();

        public override TaskStatus OnUpdate()
        {
            TaskStatus status = children[0].Tick();
            return status == TaskStatus.Running || repeatForever.Value ? TaskStatus.Running : status;
        }

        public override void OnEnd()
        {
            children[0].Interrupt();
        }
    }
}
