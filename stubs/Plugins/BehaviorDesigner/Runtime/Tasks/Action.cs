// Stand-in for Behavior Designer's BehaviorDesigner.Runtime.Tasks.Action: a leaf task that does something.
namespace BehaviorDesigner.Runtime.Tasks
{
    public abstract class Action : Task
    {
    }
}
