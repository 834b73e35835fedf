/*
 * Sends a configured UI sound event to the injected sound service whenever the click model raises
 * its event, as long as the view is initialized.
 */
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using UnityEngine;
using Zenject;

namespace Talvitec.Jas.Client.Core.Components
{
    public sealed class GuiViewComponentPlaySound : GuiViewComponentBase<ModelComponentClicked>, INeedInjection
    {
        [SerializeField]
        private UISoundEventTypes sound;

        [Inject]
        private readonly ISoundService _soundService;

        protected override void CustomInit()
        {
            base.CustomInit();
            // Registered through the early subscription list; CustomUninit removes it from that
            // same list, so the two calls must stay paired.
            Model.OnEvent.AddEarlySubscription(HandleClick);
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            Model.OnEvent.RemoveEarlySubscription(HandleClick);
        }

        private void HandleClick(object sender, GameEventArgs args)
        {
            // The null-conditional call skips the sound instead of throwing when no service was
            // injected.
            _soundService?.SendUISoundEvent(sound);
        }
    }
}
