// Stand-in for Behavior Designer's BehaviorDesigner.Runtime.Tasks.Task: a node of a behavior tree. A tick starts the task
// (OnAwake once, then OnStart), runs OnUpdate, and ends it (OnEnd) when it returns anything but Running.
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    public abstract class Task
    {
        private bool _awoken;
        private bool _started;

        public Behavior Owner { get; internal set; }

        protected GameObject gameObject => Owner != null ? Owner.gameObject : null;

        protected Transform transform => Owner != null ? Owner.transform : null;

        public virtual void OnAwake()
        {
        }

        public virtual void OnStart()
        {
        }

        public virtual TaskStatus OnUpdate()
        {
            return TaskStatus.Success;
        }

        public virtual void OnEnd()
        {
        }

        internal void Bind(Behavior owner)
        {
            Owner = owner;
        }

        internal TaskStatus Tick()
        {
            if (!_started)
            {
                if (!_awoken)
                {
                    _awoken = true;
                    OnAwake();
                }

                _started = true;
                OnStart();
            }

            TaskStatus status = OnUpdate();
            if (status != TaskStatus.Running)
            {
                _started = false;
                OnEnd();
            }

            return status;
        }

        /// <summary>
        /// Ends a task that is still running, as when its tree restarts.
        /// </summary>
        internal void Interrupt()
        {
            if (!_started)
            {
                return;
            }

            _started = false;
            OnEnd();
        }
    }
}
