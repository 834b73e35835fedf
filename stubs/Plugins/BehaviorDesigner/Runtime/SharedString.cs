// Stand-in for Behavior Designer's BehaviorDesigner.Runtime.SharedString: a string blackboard value.
namespace BehaviorDesigner.Runtime
{
    [System.Serializable]
    public class SharedString : SharedVariable<string>
    {
    }
}
