/*
 * Behavior tree task that, on start, raises a named event in the tutorial events history from the
 * service locator, then succeeds on its first update.
 */
using System;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Tutorial.Actions
{
    [Serializable]
    [TaskCategory("JAS/Events")]
    [TaskName("SendAiEvent")]
    public sealed class TutorialSendAiEventAction : TutorialEcsActionBase
    {
        /// <summary>
        /// As a SharedString, the event name can be bound to a behavior tree variable instead of a
        /// fixed value.
        /// </summary>
        [UnityEngine.SerializeField]
        private SharedString eventName;

        public override void OnStart()
        {
            base.OnStart();
            contexts.serviceLocator.tutorialEventsHistory.history.InvokeEvent(eventName.Value);
        }

        public override TaskStatus OnUpdate()
        {
            return TaskStatus.Success;
        }
    }
}
