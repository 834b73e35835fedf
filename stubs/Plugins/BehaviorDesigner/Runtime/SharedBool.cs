// Stand-in for Behavior Designer's BehaviorDesigner.Runtime.SharedBool: a bool blackboard value.
namespace BehaviorDesigner.Runtime
{
    [System.Serializable]
    public class SharedBool : SharedVariable<bool>
    {
        public static implicit operator SharedBool(bool value) => new SharedBool { mValue = value };
    }
}
