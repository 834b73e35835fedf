// Stand-in for Behavior Designer's BehaviorDesigner.Runtime.SharedVariable<T>: a typed blackboard value kept in mValue.
namespace BehaviorDesigner.Runtime
{
    public abstract class SharedVariable<T> : SharedVariable
    {
        protected T mValue;

        public T Value
        {
            get => mValue;
            set => mValue = value;
        }

        public override object GetValue() => mValue;

        public override void SetValue(object value) => mValue = (T)value;

        public override string ToString() => mValue == null ? "(null)" : mValue.ToString();
    }
}
