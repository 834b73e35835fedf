/*
 * Lets animator states send sound events: entering a state sends enterEventName and leaving it
 * sends exitEventName, while an empty name skips that edge. Each call searches the animator's
 * parents for an IViewController to reach the entity. It also searches for a
 * SoundTrackerAnimatorEvents that can supply a GameObject for the event name.
 */
using Talvitec.Jas.Client.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Sound.Trackers {
    public class SoundTrackerAnimatorStateBehaviour : StateMachineBehaviour {
        public string enterEventName;
        public string exitEventName;
        public bool isUpdatePosition;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
            if (string.IsNullOrEmpty(enterEventName)) {
                return;
            }
            PlaySound(animator, enterEventName, isUpdatePosition);
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
            if (string.IsNullOrEmpty(exitEventName)) {
                return;
            }
            PlaySound(animator, exitEventName, isUpdatePosition);
        }

        private static void PlaySound(Animator animator, string eventName, bool isUpdatePosition) {
            IViewController viewController = animator.GetComponentInParent<IViewController>();
            GameObject customGameObject = GetCustomGameObject(animator, eventName);
            // Without a view controller nothing is sent, though the custom GameObject has already
            // been looked up.
            if (viewController != null) {
                SoundMapComponentHelper.TrySendSoundEvent(viewController.Contexts.client, viewController.Entity, eventName, customGameObject, isUpdatePosition);
            }
        }

        private static GameObject GetCustomGameObject(Animator animator, string eventName) {
            SoundTrackerAnimatorEvents events = animator.GetComponentInParent<SoundTrackerAnimatorEvents>();
            // Null when no SoundTrackerAnimatorEvents is found or the name has no mapping.
            return events != null ? events.GetCustomGameObjectByEventName(eventName) : null;
        }
    }
}
