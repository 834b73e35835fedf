// Stand-in for UnityEngine.SerializeReference: marks a field serialized by reference (Instantiate copies it).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field, Inherited = true)]
    public sealed class SerializeReference : Attribute
    {
    }
}
