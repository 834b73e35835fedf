// Stand-in for Behavior Designer's BehaviorDesigner.Runtime.Tasks.ParentTask: a task that runs child tasks.
using System.Collections.Generic;

namespace BehaviorDesigner.Runtime.Tasks
{
    public abstract class ParentTask : Task
    {
        internal readonly List<Task> children = new List<Task>();
    }
}
