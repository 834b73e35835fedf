using System;

namespace CodeGenerator.Attributes
{
    /// <summary>
    /// Marks the component field the generator builds an entity index on.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class IndexAttribute : Attribute
    {
    }
}
