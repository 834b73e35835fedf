// Stand-in for Behavior Designer's BehaviorDesigner.Runtime.SharedTransform: a Transform blackboard value.
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    [System.Serializable]
    public class SharedTransform : SharedVariable<Transform>
    {
    }
}
