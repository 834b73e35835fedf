// Stand-in for UnityEngine.SelectionBase: marks the object the editor selects on a click.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class SelectionBase : Attribute
    {
    }
}
