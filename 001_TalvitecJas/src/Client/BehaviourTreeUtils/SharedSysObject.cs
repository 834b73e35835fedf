/*
 * Behavior tree shared variable that holds any object, with its value set through the constructor.
 */
using BehaviorDesigner.Runtime;

namespace Talvitec.Jas.Client.BehaviourTreeUtils
{
    [System.Serializable]
    public sealed class SharedSysObject : SharedVariable<object>
    {
        public SharedSysObject(object value) => mValue = value;
    }
}
