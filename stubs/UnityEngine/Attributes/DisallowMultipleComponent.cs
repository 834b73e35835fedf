// Stand-in for UnityEngine.DisallowMultipleComponent: marks a script that may appear once per GameObject.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class DisallowMultipleComponent : Attribute
    {
    }
}
