// Stand-in for Entitas.CodeGeneration.Attributes.EntityIndexAttribute: marks a component field by which an
// EntityIndex (many entities per key) is kept.
using System;

namespace Entitas.CodeGeneration.Attributes
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class EntityIndexAttribute : Attribute
    {
    }
}
