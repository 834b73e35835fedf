using System;

namespace CodeGenerator.Attributes
{
    /// <summary>
    /// Marks a class as a component for the project's component generator. Cache asks it to reuse
    /// instances.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ComponentAttribute : Attribute
    {
        public bool Cache { get; set; }
    }
}
