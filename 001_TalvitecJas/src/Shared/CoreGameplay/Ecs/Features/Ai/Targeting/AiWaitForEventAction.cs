/*
 * Behavior-tree action that keeps its branch Running until the tutorial events history reports the
 * named event, then succeeds.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiActions;
using UnityEngine;

////////////////////////////////////////////////////////////
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Targeting
////////////////////////////////////////////////////////////
{
    [System.Serializable]
    [TaskCategory("JAS/Events")]
    [TaskName("AiWaitForEvent")]
    public sealed class AiWaitForEventAction : AiEcsActionBase
    {
        [SerializeField]
        private SharedString eventName;

        protected override TaskStatus OnEcsActionUpdate()
        {
            // The check repeats on every update, so the task blocks its branch without ever
            // failing.
            if (!contexts.serviceLocator.tutorialEventsHistory.history.HasEvent(eventName.Value))
            {
                return TaskStatus.Running;
            }

            return TaskStatus.Success;
        }
    }
}
