/*
 * Plays UI sounds for pointer events raised by a UI-events model. Each of the five pointer events
 * is sent to a handler that tags it with a local EventType. PlaySound finds that tag in the
 * serialized sounds table and sends the matching UI sound event to the injected sound service. The
 * aggregator is created anew in every CustomInit and released in CustomUninit, so init and uninit
 * must alternate.
 */
using System;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using UnityEngine;
using Zenject;

namespace Talvitec.Jas.Client.Core.Components
{
    public sealed class GuiViewComponentEventSoundPlayer : GuiViewComponentBase<ModelComponentUIEvents>, INeedInjection
    {
        /// <summary>
        /// Serialized entries store this enum as its underlying integer, so reordering its members
        /// changes which sound each saved entry maps to.
        /// </summary>
        private enum EventType
        {
            Click,
            PointerUp,
            PointerDown,
            PointerEnter,
            PointerExit
        }
        
        [Serializable]
        private sealed class SoundDescription
        {
            public EventType type;
            public UISoundEventTypes sound;
        }
        
        /// <summary>
        /// Inspector table pairing events with sounds; an event with no entry plays nothing.
        /// </summary>
        [SerializeField]
        private SoundDescription[] sounds;
        
        [Inject]
        private readonly ISoundService _soundService;

        private Core.EventsSystem.SubscribeAggregator _subscribeAggregator;

        protected override void CustomInit()
        {
            base.CustomInit();
            _subscribeAggregator = new Core.EventsSystem.SubscribeAggregator();
            _subscribeAggregator.ListenEvent(Model.OnPointerClick, HandleClick);
            _subscribeAggregator.ListenEvent(Model.OnPointerDown, HandlePointerDown);
            _subscribeAggregator.ListenEvent(Model.OnPointerUp, HandlePointerUp);
            _subscribeAggregator.ListenEvent(Model.OnPointerEnter, HandlePointerEnter);
            _subscribeAggregator.ListenEvent(Model.OnPointerExit, HandlePointerExit);
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            _subscribeAggregator.Unsubscribe();
        }

        private void HandleClick(object sender, Core.EventsSystem.Args.GameEventArgs args) => PlaySound(EventType.Click);
        private void HandlePointerUp(object sender, Core.EventsSystem.Args.GameEventArgs args) => PlaySound(EventType.PointerUp);
        private void HandlePointerDown(object sender, Core.EventsSystem.Args.GameEventArgs args) => PlaySound(EventType.PointerDown);
        private void HandlePointerEnter(object sender, Core.EventsSystem.Args.GameEventArgs args) => PlaySound(EventType.PointerEnter);
        private void HandlePointerExit(object sender, Core.EventsSystem.Args.GameEventArgs args) => PlaySound(EventType.PointerExit);

        private void PlaySound(EventType type)
        {
            // Only the first entry that matches plays, and later entries for the same type are
            // ignored. The null-conditional call skips playback when no sound service was
            // injected.
            foreach (var pair in sounds)
            {
                if (pair.type == type)
                {
                    _soundService?.SendUISoundEvent(pair.sound);
                    break;
                }
            }
        }
    }
}
