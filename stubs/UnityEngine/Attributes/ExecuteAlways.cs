// Stand-in for UnityEngine.ExecuteAlways: marks a script that also runs in the editor.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class ExecuteAlways : Attribute
    {
    }
}
