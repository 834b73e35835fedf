// Stand-in for Behavior Designer's BehaviorDesigner.Runtime.Tasks.TaskStatus: the result of a task's tick.
namespace BehaviorDesigner.Runtime.Tasks
{
    public enum TaskStatus
    {
        Inactive,
        Failure,
        Success,
        Running
    }
}
