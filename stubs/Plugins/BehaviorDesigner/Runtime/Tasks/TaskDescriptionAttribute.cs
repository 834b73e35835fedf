// Stand-in for Behavior Designer's BehaviorDesigner.Runtime.Tasks.TaskDescriptionAttribute: a task's description.
using System;

namespace BehaviorDesigner.Runtime.Tasks
{
    [AttributeUsage(AttributeTargets.All)]
    public class TaskDescriptionAttribute : Attribute
    {
        public TaskDescriptionAttribute(string value)
        {
            Value = value;
        }

        public string Value { get; }
    }
}
