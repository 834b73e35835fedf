// Stand-in for Behavior Designer's BehaviorDesigner.Runtime.Tasks.TaskCategoryAttribute: the category a task is listed under in the editor.
using System;

namespace BehaviorDesigner.Runtime.Tasks
{
    [AttributeUsage(AttributeTargets.All)]
    public class TaskCategoryAttribute : Attribute
    {
        public TaskCategoryAttribute(string value)
        {
            Value = value;
        }

        public string Value { get; }
    }
}
