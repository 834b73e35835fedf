// Stand-in for Entitas.CodeGeneration.Attributes.PrimaryEntityIndexAttribute: marks a component field by
// which a PrimaryEntityIndex (one entity per key) is kept.
using System;

namespace Entitas.CodeGeneration.Attributes
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class PrimaryEntityIndexAttribute : Attribute
    {
    }
}
