/*
 * Tutorial action that waits for a character equip event from the events aggregator. It subscribes
 * in OnStart and unsubscribes in OnEnd, and its handler sets a flag that OnUpdate reports as
 * Success. Only events raised while the task is active count.
 */
using BehaviorDesigner.Runtime.Tasks;
using JetBrains.Annotations;
using Talvitec.Jas.Shared.Extensions;
using UnityEngine;
using SharedString = BehaviorDesigner.Runtime.SharedString;

namespace Talvitec.Jas.Client.MetaTutorial.Actions
{
    [System.Serializable]
    [UsedImplicitly]
    [TaskCategory(nameof(MetaTutorial))]
    [TaskName("WaitForCharacterEquip")]
    public sealed class MetaTutorWaitForCharacterEquip : BaseMetaTutorialAction
    {
        [SerializeField]
        private SharedString characterId;

        private bool _receivedEvent = false;

        public override void OnStart()
        {
            base.OnStart();
            // The flag is reset so that a rerun needs a new equip event.
            _receivedEvent = false;
            locator.EventsAggregator.OnCharacterEquip += OnCharacterEquip;
        }

        public override void OnEnd()
        {
            base.OnEnd();
            locator.EventsAggregator.OnCharacterEquip -= OnCharacterEquip;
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

        private void OnCharacterEquip(string equippedCharacter)
        {
            // A null or empty characterId matches any equipped character. Otherwise the ids are
            // compared ignoring case under the invariant culture, so an equipped "Knight" matches
            // a target of "knight".
            if (characterId.Value.IsNullOrEmpty() ||
                equippedCharacter.Equals(characterId.Value, System.StringComparison.InvariantCultureIgnoreCase))
            {
                _receivedEvent = true;
            }
        }
    }
}
