// Stand-in for UnityEngine.GUILayoutOption: a size option of an immediate-mode GUI layout control.
namespace UnityEngine
{
    public sealed class GUILayoutOption
    {
        internal GUILayoutOption(string kind, object value)
        {
            Kind = kind;
            Value = value;
        }

        internal string Kind { get; }

        internal object Value { get; }
    }
}
