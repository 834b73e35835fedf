/*
 * Tutorial action that stays Running until the events aggregator raises OnGoToBattle while the
 * task is active. It subscribes in OnStart and unsubscribes in OnEnd, and the handler only sets a
 * flag that OnUpdate turns into Success.
 */
using BehaviorDesigner.Runtime.Tasks;
using JetBrains.Annotations;

namespace Talvitec.Jas.Client.MetaTutorial.Actions
{
    [System.Serializable]
    [UsedImplicitly]
    [TaskCategory(nameof(MetaTutorial))]
    [TaskName("WaitForGoToBattle")]
    public sealed class MetaTutorWaitForGoToBattle : BaseMetaTutorialAction
    {
        private bool _receivedEvent = false;

        public override void OnStart()
        {
            base.OnStart();
            // The flag is reset on each start, so an event from an earlier run does not count.
            _receivedEvent = false;
            locator.EventsAggregator.OnGoToBattle += OnGoToBattle;
        }

        public override void OnEnd()
        {
            base.OnEnd();
            locator.EventsAggregator.OnGoToBattle -= OnGoToBattle;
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

        private void OnGoToBattle()
        {
            _receivedEvent = true;
        }
    }
}
