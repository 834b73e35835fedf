using System;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs
{
    /// <summary>
    /// Marks a component that travels as a one-off network event.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class NetEventAttribute : Attribute
    {
    }
}
