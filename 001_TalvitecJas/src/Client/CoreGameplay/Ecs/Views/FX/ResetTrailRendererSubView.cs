/*
 * Clears the trail renderer's existing trail when the owning view is activated or deactivated,
 * whichever the activation type selects. The init hook does nothing.
 */
using Talvitec.Jas.Client.CoreGameplay.Ecs.Views.SubViews;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views.FX
{
    public class ResetTrailRendererSubView : SubViewBehaviour, ISubViewOnInit, ISubViewOnActivate, ISubViewOnDeactivate
    {
        public TrailRenderer trailRenderer;
        public ActivationTypes activationTypes;

        protected override void OnValidate()
        {
            base.OnValidate();
            // Editor-time validation fills the renderer from the same GameObject, so it must sit
            // beside the trail renderer.
            trailRenderer = GetComponent<TrailRenderer>();
        }

        public void OnInit(Contexts contexts, ClientEntity entity)
        {
        }

        public void OnActivate(ClientEntity entity)
        {
            if (activationTypes == ActivationTypes.OnActivate)
            {
                trailRenderer.Clear();
            }
        }

        public void OnDeactivate(ClientEntity entity)
        {
            if (activationTypes == ActivationTypes.OnDeactivate)
            {
                trailRenderer.Clear();
            }
        }
    }
}
