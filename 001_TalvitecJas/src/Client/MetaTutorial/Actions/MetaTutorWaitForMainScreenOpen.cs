/*
 * Tutorial action that waits for the events aggregator to report that the main screen opened. It
 * listens only between OnStart and OnEnd, and OnUpdate returns Running until the handler has set
 * the flag, then Success.
 */
using BehaviorDesigner.Runtime.Tasks;
using JetBrains.Annotations;

namespace Talvitec.Jas.Client.MetaTutorial.Actions
{
    [System.Serializable]
    [UsedImplicitly]
    [TaskCategory(nameof(MetaTutorial))]
    [TaskName("WaitForMainScreenOpen")]
    public sealed class MetaTutorWaitForMainScreenOpen : BaseMetaTutorialAction
    {
        private bool _receivedEvent = false;

        public override void OnStart()
        {
            base.OnStart();
            // The flag is reset so an opening from an earlier run does not finish this one.
            _receivedEvent = false;
            locator.EventsAggregator.OnMainScreenOpen += OnMainScreenOpen;
        }

        public override void OnEnd()
        {
            base.OnEnd();
            locator.EventsAggregator.OnMainScreenOpen -= OnMainScreenOpen;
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

        private void OnMainScreenOpen()
        {
            _receivedEvent = true;
        }
    }
}
