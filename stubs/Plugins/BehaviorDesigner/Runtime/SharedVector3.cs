// Stand-in for Behavior Designer's BehaviorDesigner.Runtime.SharedVector3: a Vector3 blackboard value.
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    [System.Serializable]
    public class SharedVector3 : SharedVariable<Vector3>
    {
    }
}
