// Stand-in for UnityEngine.RigidbodyConstraints: the axes a body may not move or turn along.
using System;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
    }
}
