// Stand-in for Behavior Designer's BehaviorDesigner.Runtime.Tasks.Sequence: runs its children in order while they
// succeed; fails with the first that fails.
namespace BehaviorDesigner.Runtime.Tasks
{
    public class Sequence : Composite
    {
        protected override TaskStatus StopStatus => TaskStatus.Failure;
    }
}
