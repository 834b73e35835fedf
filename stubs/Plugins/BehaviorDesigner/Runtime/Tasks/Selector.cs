// Stand-in for Behavior Designer's BehaviorDesigner.Runtime.Tasks.Selector: runs its children in order while they fail;
// succeeds with the first that succeeds.
namespace BehaviorDesigner.Runtime.Tasks
{
    public class Selector : Composite
    {
        protected override TaskStatus StopStatus => TaskStatus.Success;
    }
}
