// Stand-in for Behavior Designer's BehaviorDesigner.Runtime.Tasks.ParentTask: a task with children, for trees built in code.
using System.Collections.Generic;

namespace BehaviorDesigner.Runtime.Tasks
{
    public abstract class ParentTask : Task
    {
        protected readonly List<Task> children = new List<Task>();
        protected int currentChildIndex;

        public void AddChild(Task child)
        {
            children.Add(child);
            if (Owner != null)
            {
                child.Bind(Owner);
            }
        }

        internal override void Bind(Behavior owner)
        {
            base.Bind(owner);
            foreach (Task child in children)
            {
                child.Bind(owner);
            }
        }

        internal override void Interrupt()
        {
            if (currentChildIndex < children.Count)
            {
                children[currentChildIndex].Interrupt();
            }

            currentChildIndex = 0;
            base.Interrupt();
        }
    }
}
