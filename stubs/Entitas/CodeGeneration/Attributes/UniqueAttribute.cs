// Stand-in for Entitas.CodeGeneration.Attributes.UniqueAttribute: marks a component held by at most one
// entity of its context (the generator writes context-level accessors for it).
using System;

namespace Entitas.CodeGeneration.Attributes
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    public class UniqueAttribute : Attribute
    {
    }
}
