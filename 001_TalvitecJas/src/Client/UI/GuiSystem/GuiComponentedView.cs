/*
 * A shooter GUI view whose model is a component container. It initializes a serialized child
 * container with that model and the process aggregator, and uninitializes it on teardown.
 */
using Talvitec.Jas.Client.Core.Components;
using UnityEngine;

namespace Talvitec.Jas.Client.UI.GuiSystem
{
    public class GuiComponentedView : GuiViewShooterBase<ModelsComponentContainer>
    {
        [SerializeField]
        protected GuiViewComponentContainer _componentContainer;

        /// <summary>
        /// The base runs first, so ProcessAggregator already exists when it is passed to the
        /// container.
        /// </summary>
        protected override void CustomInit()
        {
            base.CustomInit();
            _componentContainer.Init(ViewModel, ProcessAggregator);
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            _componentContainer.Uninit();
        }
    }
}
