// Stand-in for Behavior Designer's BehaviorDesigner.Runtime.Tasks.TooltipAttribute: a task field's tooltip.
using System;

namespace BehaviorDesigner.Runtime.Tasks
{
    [AttributeUsage(AttributeTargets.All)]
    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string value)
        {
            Value = value;
        }

        public string Value { get; }
    }
}
