// Stand-in for Behavior Designer's BehaviorDesigner.Runtime.Tasks.Selector: runs its children in order until one succeeds.
namespace BehaviorDesigner.Runtime.Tasks
{
    public class Selector : ParentTask
    {
        internal override TaskStatus Execute()
        {
            while (currentChildIndex < children.Count)
            {
                TaskStatus status = children[currentChildIndex].Tick();
                if (status == TaskStatus.Running)
                {
                    return TaskStatus.Running;
                }

                if (status == TaskStatus.Success)
                {
                    currentChildIndex = 0;
                    return TaskStatus.Success;
                }

                currentChildIndex++;
            }

            currentChildIndex = 0;
            return TaskStatus.Failure;
        }
    }
}
