/*
 * Tutorial action that waits until the events aggregator reports a purchase of the item named by
 * itemId. It subscribes to OnItemPurchased in OnStart and unsubscribes in OnEnd, and OnUpdate
 * returns Running until a matching purchase sets the flag.
 */
using BehaviorDesigner.Runtime.Tasks;
using JetBrains.Annotations;
using UnityEngine;
using SharedString = BehaviorDesigner.Runtime.SharedString;

namespace Talvitec.Jas.Client.MetaTutorial.Actions
{
    [System.Serializable]
    [UsedImplicitly]
    [TaskCategory(nameof(MetaTutorial))]
    [TaskName("WaitForItemPurchasing")]
    public sealed class MetaTutorWaitForItemPurchasing : BaseMetaTutorialAction
    {
        [SerializeField]
        private SharedString itemId;

        private bool _receivedEvent = false;

        public override void OnStart()
        {
            base.OnStart();
            // The flag is reset so each run waits for its own purchase.
            _receivedEvent = false;
            locator.EventsAggregator.OnItemPurchased += OnItemPurchased;
        }

        public override void OnEnd()
        {
            base.OnEnd();
            locator.EventsAggregator.OnItemPurchased -= OnItemPurchased;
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

        private void OnItemPurchased(ItemArgs itemArgs)
        {
            // Purchases of other items are ignored, and ids are compared ignoring case under the
            // invariant culture. Unlike the character-equip wait, there is no case that matches
            // any item.
            if (!itemArgs.ItemId.Equals(itemId.Value, System.StringComparison.InvariantCultureIgnoreCase))
            {
                return;
            }

            _receivedEvent = true;
        }
    }
}
