using System;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs
{
    /// <summary>
    /// Marks a class that is only reached by reflection, so a build that strips unused code must
    /// keep it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class SurviveCodeStrippingAttribute : Attribute
    {
    }
}
