// Stand-in for Behavior Designer's BehaviorDesigner.Runtime.Tasks.UntilSuccess: runs its child again until it succeeds.
namespace BehaviorDesigner.Runtime.Tasks
{
    public class UntilSuccess : ParentTask
    {
        public override TaskStatus OnUpdate()
        {
            return children[0].Tick() == TaskStatus.Success ? TaskStatus.Success : TaskStatus.Running;
        }

        public override void OnEnd()
        {
            children[0].Interrupt();
        }
    }
}
