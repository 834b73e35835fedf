// Stand-in for Behavior Designer's BehaviorDesigner.Runtime.Tasks.Composite: a task that runs its children in order, one
// at a time, until one of them ends with the status that stops it (or all have run).
namespace BehaviorDesigner.Runtime.Tasks
{
    public abstract class Composite : ParentTask
    {
        private int _current;

        /// <summary>The status of a child that ends the composite at once.</summary>
        protected abstract TaskStatus StopStatus { get; }

        public override void OnStart()
        {
            _current = 0;
        }

        public override TaskStatus OnUpdate()
        {
            for (; _current < children.Count; _current++)
            {
                TaskStatus status = children[_current].Tick();
                if (status == TaskStatus.Running || status == StopStatus)
                {
                    return status;
                }
            }

            return StopStatus == TaskStatus.Failure ? TaskStatus.Success : TaskStatus.Failure;
        }

        public override void OnEnd()
        {
            if (_current < children.Count)
            {
                children[_current].Interrupt();
            }
        }
    }
}
