// Stand-in for UnityEngine.CollisionFlags: which sides of a CharacterController touched something during a move.
using System;

namespace UnityEngine
{
    [Flags]
    public enum CollisionFlags
    {
        None = 0,
        Above = 2,
        Below = 4,
    }
}
