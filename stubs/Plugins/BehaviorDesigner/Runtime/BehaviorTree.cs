// Stand-in for Behavior Designer's BehaviorDesigner.Runtime.BehaviorTree: the behavior component placed on game objects.
namespace BehaviorDesigner.Runtime
{
    public class BehaviorTree : Behavior
    {
    }
}
