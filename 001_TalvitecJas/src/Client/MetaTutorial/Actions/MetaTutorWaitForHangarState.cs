/*
 * Tutorial action that waits for the events aggregator to report that the hangar screen opened.
 * The handler is attached in OnStart and removed in OnEnd, and OnUpdate returns Running until the
 * handler has set the flag.
 */
using BehaviorDesigner.Runtime.Tasks;
using JetBrains.Annotations;

namespace Talvitec.Jas.Client.MetaTutorial.Actions
{
    [System.Serializable]
    [UsedImplicitly]
    [TaskCategory(nameof(MetaTutorial))]
    [TaskName("WaitForHangarState")]
    public sealed class MetaTutorWaitForHangarState : BaseMetaTutorialAction
    {
        private bool _receivedEvent = false;

        public override void OnStart()
        {
            base.OnStart();
            // Clearing the flag here means an opening seen during an earlier run of the task is
            // not counted again.
            _receivedEvent = false;
            locator.EventsAggregator.OnHangarScreenOpen += OnHangarOpen;
        }

        public override void OnEnd()
        {
            base.OnEnd();
            locator.EventsAggregator.OnHangarScreenOpen -= OnHangarOpen;
        }

        public override TaskStatus OnUpdate()
        {
            if (_receivedEvent is false)
            {
                return TaskStatus.Running;
            }
            else
            {
                return TaskStatus.Success;
            }
        }

        private void OnHangarOpen()
        {
            _receivedEvent = true;
        }
    }
}
