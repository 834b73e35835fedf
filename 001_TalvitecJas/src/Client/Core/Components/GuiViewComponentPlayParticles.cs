/*
 * Starts a list of particle systems each time the model's event fires, listening only between
 * CustomInit and CustomUninit.
 */
using System.Collections.Generic;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using UnityEngine;
using UnityEngine.Serialization;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiViewComponentPlayParticles : GuiViewComponentBase<ModelComponentEvent<GameEventArgs>>
    {
        [FormerlySerializedAs("_particleSystems")]
        [SerializeField]
        private List<ParticleSystem> particleSystems;

        private void HandleReceiveEvent(object sender, GameEventArgs args)
        {
            foreach (var particle in particleSystems)
            {
                // Passing true also plays each system's child particle systems, so listing only
                // the root systems is enough.
                particle.Play(true);
            }
        }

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
    }
}
