/*
 * Behavior-tree action that records a named event in the tutorial events history when the task
 * starts, then succeeds at once.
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
    [TaskName("SendAiEventFromBotBehaviour")]
    public sealed class SendAiEventFromBotBehaviour : AiEcsActionBase
    {
        [SerializeField]
        private SharedString eventName;

        public override void OnStart()
        {
            // The event is invoked in OnStart, once per task start and not on each update.
            // AiWaitForEventAction waits for events in this same history.
            base.OnStart();
            contexts.serviceLocator.tutorialEventsHistory.history.InvokeEvent(eventName.Value);
        }

        protected override TaskStatus OnEcsActionUpdate()
        {
            return TaskStatus.Success;
        }
    }
}
