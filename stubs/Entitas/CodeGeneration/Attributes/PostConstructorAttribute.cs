// Stand-in for Entitas.CodeGeneration.Attributes.PostConstructorAttribute: marks a public parameterless
// method of Contexts that its constructor runs after the contexts exist.
using System;

namespace Entitas.CodeGeneration.Attributes
{
    [AttributeUsage(AttributeTargets.Method)]
    public class PostConstructorAttribute : Attribute
    {
    }
}
