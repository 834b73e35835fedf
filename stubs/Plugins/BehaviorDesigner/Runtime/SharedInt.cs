// Stand-in for Behavior Designer's BehaviorDesigner.Runtime.SharedInt: an int blackboard value.
namespace BehaviorDesigner.Runtime
{
    [System.Serializable]
    public class SharedInt : SharedVariable<int>
    {
    }
}
