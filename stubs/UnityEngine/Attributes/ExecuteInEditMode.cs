// Stand-in for UnityEngine.ExecuteInEditMode: marks a script that also runs in edit mode.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }
}
