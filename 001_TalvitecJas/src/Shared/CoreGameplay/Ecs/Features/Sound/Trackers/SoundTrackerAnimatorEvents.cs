/*
 * Sends named sound events for the view entity above this GameObject, with an optional per-event
 * GameObject from goMaps. The view controller is searched for in the parents on first use and then
 * cached. If none is found, the call is dropped and the search repeats on the next call.
 */
using System.Collections.Generic;
using Talvitec.Jas.Client.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Shared.Utils;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Sound.Trackers {
    public class SoundTrackerAnimatorEvents : MonoBehaviour {
        [SerializeField] private bool isUpdatePosition;
        [SerializeField] private SerializableDictionary<string, GameObject> goMaps;
        private IViewController _view;

        public void PlaySound(string eventName) {
            if (_view == null) {
                _view = GetComponentInParent<IViewController>();
                if (_view == null) {
                    return;
                }
            }

            // An unmapped name leaves customGameObject null.
            goMaps.TryGetValue(eventName, out GameObject customGameObject);
            SoundMapComponentHelper.TrySendSoundEvent(_view.Contexts.client, _view.Entity, eventName, customGameObject, isUpdatePosition);
        }

        public GameObject GetCustomGameObjectByEventName(string eventName) => goMaps.GetValueOrDefault(eventName);
    }
}
