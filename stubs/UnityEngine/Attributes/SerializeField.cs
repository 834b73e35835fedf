// Stand-in for UnityEngine.SerializeField: marks a field Unity serializes though it is not public (Instantiate copies it).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field, Inherited = true)]
    public sealed class SerializeField : Attribute
    {
    }
}
