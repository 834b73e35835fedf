using System;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs
{
    /// <summary>
    /// Names, in order, the fields a generated Add/Replace method takes as its parameters.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ConstructorAttribute : Attribute
    {
        public ConstructorAttribute(params string[] fields)
        {
            Fields = fields;
        }

        public string[] Fields { get; }
    }
}
