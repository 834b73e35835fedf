/*
 * Plays a list of legacy Animation components each time the model's event fires. The subscription
 * exists only between CustomInit and CustomUninit, so events outside that window play nothing.
 */
using System.Collections.Generic;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using UnityEngine;
using UnityEngine.Serialization;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiViewComponentPlayAnimation : GuiViewComponentBase<ModelComponentEvent<GameEventArgs>>
    {
        [FormerlySerializedAs("_animations")]
        [SerializeField]
        private List<Animation> animations;
        [FormerlySerializedAs("_animationName")]
        [SerializeField]
        private string animationName;

        protected override void CustomInit()
        {
            base.CustomInit();
            Model.OnEvent.AddSubscription(HandleReceiveEvent);
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            Model.OnEvent.RemoveSubscription(HandleReceiveEvent);
        }

        private void HandleReceiveEvent(object sender, GameEventArgs args)
        {
            // A null or empty animationName makes each Animation play its default clip; otherwise
            // every Animation in the list is asked to play the clip with that name.
            if (string.IsNullOrEmpty(animationName))
            {
                // Entries are played in list order within the same event call.
                foreach (var anim in animations)
                {
                    anim.Play();
                }
            }
            else
            {
                foreach (var anim in animations)
                {
                    anim.Play(animationName);
                }
            }
        }
    }
}
