using System;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs
{
    /// <summary>
    /// Marks a component field whose object is destroyed together with the entity.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class CascadeDestroyAttribute : Attribute
    {
    }
}
