// Stand-in for Behavior Designer's BehaviorDesigner.Runtime.SharedVariable: a named value on a tree's blackboard.
namespace BehaviorDesigner.Runtime
{
    public abstract class SharedVariable
    {
        public string Name { get; set; }

        public abstract object GetValue();

        public abstract void SetValue(object value);
    }
}
