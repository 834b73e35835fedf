using System;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs
{
    /// <summary>
    /// Marks a component whose values come from configuration rather than from play.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ConfigAttribute : Attribute
    {
    }
}
