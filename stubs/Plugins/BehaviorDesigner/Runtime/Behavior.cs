// Stand-in for Behavior Designer's BehaviorDesigner.Runtime.Behavior: a behavior tree on a game object with its blackboard
// variables. A tree built in code sets RootTask; a tree serialized with the object (mBehaviorSource, see
// JSONDeserialization) is read when the behavior is first enabled. The BehaviorManager ticks an enabled behavior every
// frame, and Tick advances any behavior by one step; disabling the behavior (or its object) ends its running tasks.
using System.Collections.Generic;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    public class Behavior : MonoBehaviour
    {
        private readonly Dictionary<string, SharedVariable> _variables = new Dictionary<string, SharedVariable>();
        [SerializeField] private string mBehaviorSource;
        private Task _rootTask;

        public bool StartWhenEnabled { get; set; } = true;
        public bool AsynchronousLoad { get; set; }
        public bool PauseWhenDisabled { get; set; }
        public bool RestartWhenComplete { get; set; }
        public bool ResetValuesOnRestart { get; set; }
        public bool LogTaskChanges { get; set; }
        public TaskStatus ExecutionStatus { get; set; } = TaskStatus.Inactive;

        public Task RootTask
        {
            get => _rootTask;
            set
            {
                _rootTask = value;
                _rootTask?.Bind(this);
            }
        }

        public SharedVariable GetVariable(string name)
        {
            return _variables.TryGetValue(name, out SharedVariable variable) ? variable : null;
        }

        public void SetVariable(string name, SharedVariable item)
        {
            item.Name = name;
            _variables[name] = item;
        }

        public void EnableBehavior()
        {
            if (_rootTask == null && !string.IsNullOrEmpty(mBehaviorSource))
            {
                RootTask = JSONDeserialization.Load(mBehaviorSource, this);
            }

            BehaviorManager.GetOrCreate().EnableBehavior(this);
        }

        public void DisableBehavior()
        {
            if (BehaviorManager.instance != null)
            {
                BehaviorManager.instance.DisableBehavior(this);
            }
        }

        /// <summary>Ends the tasks still running, as a behavior that is disabled or destroyed does.</summary>
        internal void Stop()
        {
            _rootTask?.Interrupt();
            ExecutionStatus = TaskStatus.Inactive;
        }

        private void OnDisable()
        {
            DisableBehavior();
        }

        internal void Restart()
        {
            _rootTask?.Interrupt();
            ExecutionStatus = TaskStatus.Running;
        }

        internal void TickTree()
        {
            if (ExecutionStatus == TaskStatus.Success || ExecutionStatus == TaskStatus.Failure)
            {
                if (!RestartWhenComplete)
                {
                    return;
                }

                Restart();
            }

            ExecutionStatus = _rootTask == null ? TaskStatus.Success : _rootTask.Tick();
        }
    }
}
