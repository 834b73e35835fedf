/*
 * Placeholder behavior tree action that finishes on each update with a status chosen in the
 * Inspector, Success by default.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using JetBrains.Annotations;
using Talvitec.Jas.Shared.Extensions;
using Talvitec.Jas.Shared.Logging;
using UnityEngine;

namespace Talvitec.Jas.Client.BehaviourTreeUtils
{
    [System.Serializable]
    [TaskName("ToDo")]
    [UsedImplicitly]
    public sealed class ToDoAction : Action
    {
        [SerializeField] private SharedBool logError = false;
        [SerializeField] private TaskStatus returnStatus = TaskStatus.Success;
        [SerializeField] private SharedString message;

        private static readonly ILog Log = LogManager.CreateLog<ToDoAction>();

        public override TaskStatus OnUpdate()
        {
            if (logError.Value)
            {
                var messageString = message.Value.IsNullOrEmpty() ? "TODO": message.Value;
                Log.Error(messageString);
            }

            return returnStatus;
        }
    }
}
