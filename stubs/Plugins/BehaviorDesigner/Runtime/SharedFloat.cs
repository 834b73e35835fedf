// Stand-in for Behavior Designer's BehaviorDesigner.Runtime.SharedFloat: a float blackboard value.
namespace BehaviorDesigner.Runtime
{
    [System.Serializable]
    public class SharedFloat : SharedVariable<float>
    {
        public static implicit operator SharedFloat(float value) => new SharedFloat { mValue = value };
    }
}
