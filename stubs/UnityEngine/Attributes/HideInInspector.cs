// Stand-in for UnityEngine.HideInInspector: marks a field the Inspector does not show.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field, Inherited = true)]
    public sealed class HideInInspector : Attribute
    {
    }
}
