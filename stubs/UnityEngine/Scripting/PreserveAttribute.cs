// Stand-in for UnityEngine.Scripting.PreserveAttribute: keeps code from being stripped by the linker.
using System;

namespace UnityEngine.Scripting
{
    [AttributeUsage(AttributeTargets.All, Inherited = false)]
    public class PreserveAttribute : Attribute
    {
    }
}
