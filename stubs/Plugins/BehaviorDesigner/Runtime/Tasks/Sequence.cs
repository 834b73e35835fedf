// Stand-in for Behavior Designer's BehaviorDesigner.Runtime.Tasks.Sequence: runs its children in order until one fails.
namespace BehaviorDesigner.Runtime.Tasks
{
    public class Sequence : ParentTask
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

                if (status == TaskStatus.Failure)
                {
                    currentChildIndex = 0;
                    return TaskStatus.Failure;
                }

                currentChildIndex++;
            }

            currentChildIndex = 0;
            return TaskStatus.Success;
        }
    }
}
