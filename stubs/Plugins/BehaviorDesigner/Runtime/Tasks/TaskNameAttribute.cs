// Stand-in for Behavior Designer's BehaviorDesigner.Runtime.Tasks.TaskNameAttribute: a task's display name.
using System;

namespace BehaviorDesigner.Runtime.Tasks
{
    [AttributeUsage(AttributeTargets.All)]
    public class TaskNameAttribute : Attribute
    {
        public TaskNameAttribute(string value)
        {
            Value = value;
        }

        public string Value { get; }
    }
}
